namespace StreamLoad
{
    public class DownLoadUnitReq
    {
        // The suffix of downloaded units.
        public static string GZNAME = ".gz";
    }
}
