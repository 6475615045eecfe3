/*
 * Holds a session's key, id, device id, test-device flag and device ordinal. ToRaw and FromRaw
 * convert it to and from bytes through Spark, and IdString returns Id as Base64.
 */
using System;
using MongoDB.Bson;
using static Spark;

namespace SharedTypes {
	public class SessionData {
		[Member(1)]
		public byte[] Key { get; private set; }
		[Member(2)]
		public byte[] Id { get; private set; }
		[Member(3)]
		public string DeviceId { get; private set; }
		[Member(4)]
		public bool IsTestDevice { get; set; }
		[Member(5)]
		public uint DeviceOrdinal { get; private set; }

		public string IdString {
			get {
				return Convert.ToBase64String(Id);
			}
		}

		public byte[] ToRaw() {
			return Spark.Serialize(this, true);
		}

		public static SessionData FromRaw(byte[] raw) {
			return Spark.Deserialize<SessionData>(raw);
		}
	}
}
