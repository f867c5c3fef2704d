namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    /// <summary>
    /// One row per NewsType; Chance holds its rate as a float.
    /// </summary>
    public class NewsConfig
    {
        public int NewsConfigId { get; set; }
        public string NewsType { get; set; } // NewsType 뉴스 종류
        public float Chance { get; set; } // 발생 확률
    }
}
