/*
 * Holds a single Result string, filled by CommonItemObjectFactory.StatusItemFactory.
 */
namespace QuadeLor
{
      public class Status
    {
        public string Result { get; set; }

    }
}
