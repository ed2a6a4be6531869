/*
 * Carries the kind of energy gathered to GetGratherPanel.
 */
using UI;

public class GetGratherPanelData : BaseUIData
{
    public GridItemEnum GridItemEnum;
}
