/*
 * EvilLeader is a plain record: an index, a long requirement, a limit.
 */
namespace ZALNOLOR.Business
{
    public class EvilLeader
    {
        public int Index { get; set; }
        public long RequireAmount { get; set; }
        public int StepUpLimit { get; set; }
    }
}
