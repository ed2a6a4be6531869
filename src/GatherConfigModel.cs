/*
 * Config for harvest waves: one batch per wave, each with item counts and a wait time.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 采集的配置数据
/// 
/// </summary>
 [Serializable]
 public class GatherConfigModel
 {
     public List<GatherBatchConfigModel> GatherConfig;
 }

[Serializable]
public class GatherBatchConfigModel: RandItemEunmModel
{
    /// <summary>
    /// Minutes to wait before this wave's grid appears; NextLevel reads it for the wave just
    /// reached.
    /// </summary>
    public float CreateTime;

    public override string ToString()
    {
        return $"RoldenNum-{RoldenNum}- GreenNum-{GreenNum}-RedpacketNum-{RedpacketNum}";
    }
}


public class RandItemEunmModel
{
    public int RoldenNum;
    public int GreenNum;
    public int RedpacketNum;
}
