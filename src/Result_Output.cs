namespace QuadeLor
{
    /// <summary>
    /// Holds the text of a row's Result column.
    /// </summary>
    public class Result_Output
    {
        public string Result { get; set; }

    }
}
