/*
 * Stored help configuration: a document with a fixed id that holds a list of help pages. Each page
 * has button and page title keys, an icon name and an image key, tagged with numbered Spark
 * members.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace SharedTypes
{
	public class HelpConfig
	{
		[BsonIgnore]
		public const string IdString = "help_config";

		[BsonId]
		public string Id = IdString;

		[Spark.Member(1)]
		public List<HelpPage> pages = new List<HelpPage>();
	}

	public class HelpPage
	{
		[Spark.Member(1)]
		public string buttonTitleKey;

		[Spark.Member(2)]
		public string buttonIconName;

		[Spark.Member(3)]
		public string pageTitleKey;

		[Spark.Member(4)]
		public string pageImageUrlKey;
	}
}
