/*
 * Settings types shared with the GM tool: a config class whose single flag is tagged with a
 * category and a member number.
 */
using System;

using static Spark;

namespace gmtool
{
  /// <summary>
  /// Annotation to clarify, that parameter belongs to some category.
  /// </summary>
  public class Category : Attribute
  {
    /// <summary>
    /// The argument is discarded, so the attribute only marks the property.
    /// </summary>
    public Category(string dummy)
    {
    }
  }

  /// <summary>
  /// Exchange class between GM_Tool and Client/Server
  /// </summary>
  public class ClientConfig
  {
    [Category("Kontagent Settings")]
    [MemberAttribute(1)]
    public bool KontagentTestMode { get; set; }
  }
}
