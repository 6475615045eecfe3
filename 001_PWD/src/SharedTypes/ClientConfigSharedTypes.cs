/*
 * Wraps a single long or int in a class with a public field, so the value can be passed around and
 * changed by reference.
 */
using static Spark;

namespace SharedTypes
{
  /// <summary>
  /// long data structure
  /// </summary>
  public class Int64DataStruct
  {
    public long data;

    public Int64DataStruct()
    {
      data = 0L;
    }

    public Int64DataStruct( long _data )
    {
      data = _data;
    }
  }

  /// <summary>
  /// integer data structure
  /// </summary>
  public class Int32DataStruct
  {
    public int data;

    public Int32DataStruct()
    {
      data = 0;
    }

    public Int32DataStruct(int _data)
    {
      data = _data;
    }
  }
}
