namespace CalvaRa
{
    public struct Packet
    {
        public int PackNumber;
        public string PackData;
        public int PackDataCheck;
    }
}
