namespace KosherPhoneBurner.Services
{
    public class BurnResult
    {
        public bool Success { get; set; }
        /// <summary>
        /// The site's total after the call; 0 whenever Success is false.
        /// </summary>
        public int NewTotal { get; set; }
    }
}
