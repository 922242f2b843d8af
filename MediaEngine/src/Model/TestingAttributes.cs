namespace MediaEngine.Model
{
    /// <summary>
    /// Three free-form strings for test use.
    /// </summary>
    public class TestingAttributes
    {
        // Implements Testing
        public string               TestAttr1;            // Testing Attribute 1 string
        public string               TestAttr2;            // Testing Attribute 2 string
        public string               TestAttr3;            // Testing Attribute 3 string
     }
}
