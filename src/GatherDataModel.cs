/*
 * The cells of one grid; null means none has been rolled yet.
 */
using System;
[Serializable]
public class GatherDataModel
{
    public GridItemEnum[] gridItemEnums;
}
