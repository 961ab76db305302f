namespace app.system.location
{
    /// <summary>
    /// 緯度経度で表した位置
    /// </summary>
    public class Location
    {
        // 経度
        public double longitude;
        // 緯度
        public double latitude;
    }
}
