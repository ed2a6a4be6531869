/*
 * Base grid cell: it binds an item kind, hides its image when the kind is Null and otherwise shows
 * the matching sprite; GetAward only logs the kind.
 */
using System;
using System.Threading.Tasks;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/*
 * 这只是采集物体类(仅仅格子)
 */ 
public class GridItem : MonoBehaviour
{
    public Image item_image;
    public Sprite[] gridEumSprites;
    protected GridItemEnum bindGridItemEnum;

    public virtual void Init(GridItemEnum bindGridItemEnum)
    {
        this.bindGridItemEnum = bindGridItemEnum;
        refreshView();
    }

    void refreshView()
    {
        if (bindGridItemEnum==GridItemEnum.Null)
        {
            item_image.enabled = false;
            return;
        }
        item_image.enabled = true;
        // Sprites are ordered by enum value minus one, so value 1 uses gridEumSprites[0].
        item_image.sprite = gridEumSprites[(int)bindGridItemEnum-1];
    }

    /// <summary>
    /// Both subclasses call this without awaiting it; it only writes a log line.
    /// </summary>
    public virtual async Task GetAward()
    {
        if (bindGridItemEnum==GridItemEnum.Null)
        {
            return;
        }

        switch (bindGridItemEnum)
        {
            case GridItemEnum.Golden:
                Debug.Log("领取金色能量");
                break;
            case GridItemEnum.Green:
                Debug.Log("领取绿色能量");
                break;
            case GridItemEnum.Redpacket:
                Debug.Log("领取惊喜红包");
                break;
        }
       
    }
}
