/*
 * Runs the home harvest loop. Each wave rolls a 12-cell grid from the current wave's batch, the
 * player clears cells through Get, and once every cell is empty NextLevel sets a wait time and a
 * countdown is shown. When the wait runs out, or an ad-paid speed-up is used, SpeedUp drops the
 * wait and a fresh grid is rolled. Wave number, wait time, grid and speed-ups used live in the
 * static GameCoreDataModel, which is uploaded under "Date" after each change. Static init methods
 * load config and saved data, and once Init has run they redraw through StartPlay.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GatherCore:CoreBase
{
    //采集核心数据
    private static GameCoreDataModel gameCoreDataModel;
    public static GameCoreDataModel GameCoreDataModel
    {
        get
        {
            return gameCoreDataModel;
        }
        set
        {
            gameCoreDataModel = value;
        }
    }
    //采集核心配置
    private static GatherConfigModel newGatherConfigModel = new GatherConfigModel()
    {
        GatherConfig = new List<GatherBatchConfigModel>
        {
            new GatherBatchConfigModel(){CreateTime = 10, GreenNum = 5, RedpacketNum = 1, RoldenNum = 6}
        }
    };
    private static GatherConfigModel oldGatherConfigModel = new GatherConfigModel()
    {
        GatherConfig = new List<GatherBatchConfigModel>
        {
            new GatherBatchConfigModel(){CreateTime = 10, GreenNum = 5, RedpacketNum = 1, RoldenNum = 6}
        }
    };
    private static string oldGatherConfigString;
    /// <summary>
    /// Players on their first day (createDay at most 1) get the new-player waves, all others the
    /// old-player waves.
    /// </summary>
    public static GatherConfigModel GatherConfigModel
    {
        get
        {
            if (GameManager.createDay<=1)
            {
                return newGatherConfigModel;
            }
            return oldGatherConfigModel;
        }
    }

    /// <summary>
    /// Each key is parsed on its own, so one bad entry leaves the others loaded; a failed wave
    /// config keeps its built-in one-batch default, and a failed speed-up limit falls back to 5.
    /// </summary>
    [InitConfig]
    public static void InitConfig(JsonData jsonData)
    {
        try
        {
            Debug.Log(jsonData["newGatherConfigModel"].ToString());
            newGatherConfigModel = JsonMapper.ToObject<GatherConfigModel>(jsonData["newGatherConfigModel"].ToString());
        }
        catch (Exception e)
        {
            Debug.LogError("解析新用户每波能量配置错误--"+e);
        }

        try
        {
            oldGatherConfigModel = JsonMapper.ToObject<GatherConfigModel>(jsonData["oldGatherConfigModel"].ToString());
        }
        catch (Exception e)
        {
            Debug.LogError("解析老用户每波能量配置错误--"+e);
        }

        try
        {
            DaySpeedUpNumMax=int.Parse(jsonData["DaySpeedUpNumMax"].ToString());
        }
        catch (Exception e)
        {
            DaySpeedUpNumMax = 5;
            Debug.LogError("解析每日最大加速次数配置错误--"+e);
        }

    }
    /// <summary>
    /// A missing, empty or unparsable "Date" entry starts from a new model. After a good load, if a
    /// daily reset has already run in this session it runs again and replaces the loaded data.
    /// </summary>
    [InitGameData]
    public static void InitGameData(JsonData jsonData)
    {
        string gameData;
        try
        {
            gameData = jsonData["Date"].ToString();
        }
        catch(Exception)
        {
            gameData = null;
        }
        if (string.IsNullOrEmpty(gameData))
        {
            GameCoreDataModel = new GameCoreDataModel();
        }
        else
        {
            try
            {
                GameCoreDataModel = JsonMapper.ToObject<GameCoreDataModel>(gameData);
                isInitGameData = true;
                if (isDailyReset)
                {
                    DailyReset();
                }
            }
            catch (Exception)
            {
                Debug.LogError("获取用户数据错误--使用默认数据");
                GameCoreDataModel = new GameCoreDataModel();
            }    
        }
        // The guide counts as finished only when GuideIndex is exactly 1; the result is saved
        // locally.
        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsFinishGuide =
            int.Parse(jsonData["GuideIndex"].ToString())==1;
        
        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
        
        Debug.Log("获取用户新手引导--"+UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsFinishGuide);
        // NeedRest is set at the end of Init, so data arriving before the scene starts only fills
        // the model, and later arrivals redraw it.
        if(NeedRest)
        {
            FindObjectOfType<CoreBase>().StartPlay(); 
        }
    }

    /// <summary>
    /// Starts a blank day (wave 1, no wait, no grid, no speed-ups used), uploads it and redraws if
    /// Init has run.
    /// </summary>
    [DailyReset]
    public static void DailyReset()
    {
        GameCoreDataModel = new GameCoreDataModel();
        UploadingUpData();
        if(NeedRest)
        {
            FindObjectOfType<CoreBase>().StartPlay(); 
        }

        // Remembered so a later InitGameData applies the reset instead of keeping the loaded data.
        isDailyReset = true;
    }
    private static void UploadingUpData()
    {
        JsonData gameData = new JsonData();
        gameData["Date"] = JsonMapper.ToJson(GameCoreDataModel);
        UnityDoDesSingle<HttpTool>.Get.UploadingGameData(gameData);
    }
    /// <summary>
    /// Clamped to the batch count, so waves past the last reuse the last batch. Example: three
    /// batches and a stored 5 give 3.
    /// </summary>
    public int CurrWavenumber
    {
        get
        {
            if (GameCoreDataModel.CurrWavenumber<GatherConfigModel.GatherConfig.Count)
            {
                return GameCoreDataModel.CurrWavenumber;
            }
            else
            {
                return GatherConfigModel.GatherConfig.Count;
            }
        }
        set
        {
            GameCoreDataModel.CurrWavenumber = value;
        }
    }
    public GameObject gridsParent;
    public GameObject intervalParent;
    public Text down_load_time_text;
    public Text speed_up_num_text;
    private HomeGridItem[] _gridItems;

    public MutiRect Guidance;


    static bool isInitGameData;
    static bool NeedRest;
    private DateTime nexthatchDatetime;

    private bool isCountDown;

    private static int DaySpeedUpNumMax = 5;

    private static bool isDailyReset;

    /// <summary>
    /// Cells come from the "grids" child in hierarchy order, and their positions are used as
    /// gridItemEnums indexes.
    /// </summary>
    public override void Init()
    {
        _gridItems = transform.Find("grids").GetComponentsInChildren<HomeGridItem>();
        if (GameCoreDataModel == null)
        {
            GameCoreDataModel = new GameCoreDataModel();
        }
        transform.Find("guid").gameObject.SetActive(false);
        transform.Find("guid_two").gameObject.SetActive(false);
        StartPlay();
        // Set after the first StartPlay, so later data loads and resets redraw the view.
        NeedRest = true;
    }
    
     public  void Isguid()
    {
        
        GameObject guidObject = transform.Find("guid").gameObject;
        GameObject guidTwoObject = transform.Find("guid_two").gameObject;
        if(!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsFinishGuide)
        {
            Debug.Log("开始引导");
            guidObject.SetActive(true);
            guidTwoObject.SetActive(true);
            UnityDoDesSingle<GuidanceManager>.Get.ReStart();
        }
    }
    public override void StartPlay()
    {
        Debug.Log("初始化2");
        // A saved wait time means the wave is between grids: show the countdown panel and the
        // speed-ups left, e.g. a limit of 5 with 2 used shows 3.
        if (!string.IsNullOrEmpty(GameCoreDataModel.NextHatchTime))
        {
            nexthatchDatetime = DateTime.Parse(GameCoreDataModel.NextHatchTime);
            isCountDown = nexthatchDatetime.Subtract(DateTime.Now).TotalSeconds >= 0;
            gridsParent.SetActive(false);
            intervalParent.SetActive(true);
            speed_up_num_text.text = (DaySpeedUpNumMax-GameCoreDataModel.SpeedUpNum).ToString();
            // If the wait already passed, SpeedUp clears it and calls back here, which then builds
            // the grid.
            if (!isCountDown)
            {
                SpeedUp();
            }

            return;
        }
        gridsParent.SetActive(true);
        intervalParent.SetActive(false);
        InitGatherView();
    }

    public override void NextLevel()
    {
        // Cleared so the grid built after the wait is rolled fresh for the new wave.
        GameCoreDataModel.GatherDataModel.gridItemEnums = null;
        CurrWavenumber+=1;
        // Adds one to the clamped wave, then reads that wave's CreateTime in minutes. Example:
        // three batches, stored 3: the getter gives 3, 4 is stored, the getter still gives 3, so
        // batch index 2 sets the wait.
        GameCoreDataModel.NextHatchTime = DateTime.Now.AddMinutes(GatherConfigModel.GatherConfig[CurrWavenumber-1].CreateTime).ToString();
        UploadingUpData();
        StartPlay();
        
    }

    void Update()
    {
        if (isCountDown)
        {
            // Example: 3725 seconds left shows 01:02:05, while 125 seconds shows 02:05. Once the
            // time goes negative, SpeedUp ends the wait.
            var downtime = nexthatchDatetime.Subtract(DateTime.Now).TotalSeconds;
            var hour = (int)downtime/3600;
            var minute = (int)downtime%3600/60;
            var second = (int)downtime%3600%60;
            if (hour > 0)
            {
                down_load_time_text.text = string.Format("{0:D2}:{1:D2}:{2:D2}",hour,minute,second);
            }
            else
            {
                down_load_time_text.text = string.Format("{0:D2}:{1:D2}",minute,second);
            }
            if (downtime<0)
            {
                SpeedUp();
            }
        }
    }


    #region 获取能量

    private bool GridItemEnumAllIsNull()
    {
        foreach (var gridItemEnum in GameCoreDataModel.GatherDataModel.gridItemEnums)
        {
            if (gridItemEnum!=GridItemEnum.Null)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// The all-empty check first also covers a tap on a grid that is already finished.
    /// </summary>
    public  void Get( int index)
    {
        if (GridItemEnumAllIsNull())
        {
            Debug.Log("下一波了");
            NextLevel();
            return;
        }
        try
        {
            GameCoreDataModel.GatherDataModel.gridItemEnums[index] = GridItemEnum.Null;
            UploadingUpData();
            if (GridItemEnumAllIsNull())
            {
                Debug.Log("下一波了");
                NextLevel();
            }
        }
        catch (Exception)
        {
            // Any exception, such as from a null grid or an index past its end, drops the wait and
            // rolls a fresh grid through SpeedUp.
            SpeedUp();
            return;
        }

    }
    #endregion
    #region 初始化格子
    private  void InitGatherView()
    {
        // A grid is rolled only when none is saved, so a restored grid keeps its cells. Before the
        // guide is finished, cell 9 is forced to Golden.
        if (GameCoreDataModel.GatherDataModel.gridItemEnums==null)
        {
            var index = CurrWavenumber - 1;
            Debug.Log("能量配置----------"+GatherConfigModel.GatherConfig[index]);
            GameCoreDataModel.GatherDataModel.gridItemEnums = RandGridItemEnum(GatherConfigModel.GatherConfig[index]);
        
            if(!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsFinishGuide)
            {
                GameCoreDataModel.GatherDataModel.gridItemEnums[9]=GridItemEnum.Golden;
            }
            UploadingUpData();
        }

        // Binds cells by position, so every cell index must exist in the 12-entry array.
        for (int i = 0; i < _gridItems.Length; i++)
        {
            _gridItems[i].Init(GameCoreDataModel.GatherDataModel.gridItemEnums[i]);
        }
    }
    #endregion

    #region 探中模式
    public void SpeedUpButtonFunc()
    {

        // The limit is per day, since DailyReset sets SpeedUpNum back to zero; the count rises
        // only when the rewarded ad calls back.
        if (GameCoreDataModel.SpeedUpNum>=DaySpeedUpNumMax)
        {
            Tooltip.ShowTooltip("今日超级加速以达到上限！");
            return;
        }
        UnityDoDesSingle<AdManager>.Get.ShowRewardAd(hb =>
        {
            GameCoreDataModel.SpeedUpNum++;
            SpeedUp();
        });
    }

    #endregion
    #region 加速
    /// <summary>
    /// 加速
    /// </summary>
    private  void SpeedUp()
    {
        // Clearing both the wait and the grid makes the StartPlay below show the grid panel and
        // roll a new grid for the current wave.
        isCountDown = false;
        GameCoreDataModel.NextHatchTime = null;
        GameCoreDataModel.GatherDataModel.gridItemEnums = null;
        UploadingUpData();
        StartPlay();
    }
    #endregion

    #region 领取所有能量
    public void GetAll()
    {
        Debug.Log("获取所有能量");
        // Stops once the last item has set the next wave and the grid is gone. Each cell is cleared
        // before its Get, since a Get that starts the next wave at once rebuilds every cell.
        for (int i = 0; i < _gridItems.Length && GameCoreDataModel.GatherDataModel.gridItemEnums != null; i++)
        {
            _gridItems[i].Init(GridItemEnum.Null);
            Get(i);
            
        }
    }

    #endregion
    #region 下一个引导
    /// <summary>
    /// 下一个引导
    /// </summary>
    public void TempGuiNext()
    {
        // Hides the second guide object, then moves guidance on one step and starts it.
        transform.Find("guid_two").gameObject.SetActive(false);
        UnityDoDesSingle<GuidanceManager>.Get.NextGuid();
        UnityDoDesSingle<GuidanceManager>.Get.StartGuid();
    }
    #endregion
    #region 随机采集物体

    /// <summary>
    /// Fills 12 cells. For each, a start kind from 1 to 3 is drawn, and if that kind's count is
    /// used up it moves to the next, wrapping from 3 to 1, until a count above zero is found. Kind
    /// 1 draws on RoldenNum, 2 on GreenNum and 3 on RedpacketNum, and the kind number is cast to
    /// GridItemEnum. Example: RoldenNum 6, GreenNum 5, RedpacketNum 1 gives 6, 5 and 1 cells.
    /// </summary>
    public static GridItemEnum[] RandGridItemEnum(RandItemEunmModel randItemEunmModel)
    {
        GridItemEnum[] gridItemEnums = new GridItemEnum[12];
        int greenNum = randItemEunmModel.GreenNum;
        int redpacketNum = randItemEunmModel.RedpacketNum;
        int goldenNum = randItemEunmModel.RoldenNum;
        Debug.Log("初始化---1");
        for (int i = 0; i < 12; i++)
        {
            var index = UnityEngine.Random.Range(1, 4);
            bool picked = false;
            // The loop ends only when some count is above zero, so the three counts together need
            // to reach at least 12.
            while (!picked)
            {
                Debug.Log("初始化---2---"+index);

                switch (index)
                {
                    case 1:
                        if (goldenNum>0)
                        {
                            goldenNum--;
                            picked = true;
                        }
                        else
                        {
                            index++;
                            if (index>3)
                            {
                                index = 1;
                            }
                        }

                        break;
                    case 2:
                        if (greenNum>0)
                        {
                            greenNum--;
                            picked = true;
                        }
                        else
                        {
                            index++;
                            if (index>3)
                            {
                                index = 1;
                            }
                        }

                        break;
                    case 3:
                        if (redpacketNum>0)
                        {
                            redpacketNum--;
                            picked = true;
                        }
                        else
                        {
                            index++;
                            if (index>3)
                            {
                                index = 1;
                            }
                        }

                        break;
                    // Not reached, since index always stays between 1 and 3.
                    default:
                        picked = true;
                        break;
                }
            }
            Debug.Log("初始化---3");
            gridItemEnums[i] =(GridItemEnum) index;
        }    
        Debug.Log("初始化---4");
        return gridItemEnums;
    }
    #endregion
 
}
