/*
 * Callbacks for the red-packet panel's two buttons, either may be null.
 */
using System;
using UI;

public class HbNewAwardPanelData : BaseUIData
{
    public Action GetAction;
    public Action BackAction;
    public HbNewAwardPaneEnum HbNewAwardPaneEnum;
}
