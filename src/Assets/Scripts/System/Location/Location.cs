namespace app.system.location
{
    using System;

    /// <summary>
    /// 位置 (緯度経度)
    /// </summary>
    [Serializable]
    public class Location
    {
        public double latitude;     // 緯度
        public double longitude;    // 経度
    }
}
