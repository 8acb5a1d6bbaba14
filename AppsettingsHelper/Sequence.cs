namespace AppsettingsHelper
{
    public class Sequence
    {

        /// <summary>
        /// The counter lives for the process only and restarts at 0; the first value read is 1.
        /// </summary>
        private static int _sequenceNumber = 0;

        /// <summary>
        /// 序列号
        /// </summary>
        static public int SequenceNuber
        {
            // Interlocked makes the increment atomic, so concurrent callers get distinct numbers;
            // the value wraps negative after int.MaxValue.
            get { return System.Threading.Interlocked.Increment(ref _sequenceNumber); }
        }
    }
}
