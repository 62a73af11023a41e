namespace QuadeLor
{
    /// <summary>
    /// One dropdown item read from a row: its value and its text.
    /// </summary>
    public class Dropdown_Output
    {
        public int Value { get; set; }
        public string Text { get; set; }

    }
}
