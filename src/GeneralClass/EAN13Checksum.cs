namespace GeneralClass
{
    public static class EAN13Checksum
    {
        /// <summary>
        /// The EAN-13 check digit of a barcode's first 12 digits: digits in odd places count once,
        /// in even places three times, and the check digit brings the sum up to a multiple of 10.
        /// </summary>
        public static int Checksum(string Barcode)
        {
            int Sum = 0;
            for (int i = 0; i < 12; i++)
                Sum += (Barcode[i] - '0') * (i % 2 == 0 ? 1 : 3);
            return (10 - Sum % 10) % 10;
        }
    }
}
