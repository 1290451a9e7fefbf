using UnityEngine;

using System;
using System.Collections.Generic;

namespace TORVARIO
{
		public static class Utility
		{
				static readonly DateTime unixEpoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

				/// <summary>
				/// A shuffled copy; the list passed in is left as it was. UnityEngine.Random keeps
				/// a seeded run repeatable.
				/// </summary>
				public static List<T> OrderByRandom_list<T> (List<T> list)
				{
						List<T> result = new List<T> (list);
						for (int i = result.Count - 1; i > 0; i--) {
								int j = UnityEngine.Random.Range (0, i + 1);
								T tem = result [i];
								result [i] = result [j];
								result [j] = tem;
						}
						return result;
				}

				/// <summary>
				/// count distinct values from min up to, not including, max, in random order.
				/// (0, 5, 5) gives the five values 0..4 shuffled. A count above the range gives
				/// the whole range; one below 1, or an empty range, gives an empty array.
				/// </summary>
				public static int[] getUniqueRandomRange (int min, int max, int count)
				{
						int range = max - min;
						if (range <= 0 || count <= 0) {
								return new int[0];
						}
						count = Math.Min (count, range);

						int[] values = new int[range];
						for (int i = 0; i < range; i++) {
								values [i] = min + i;
						}
						// Partial shuffle: the first count places are drawn from the rest in turn.
						for (int i = 0; i < count; i++) {
								int j = UnityEngine.Random.Range (i, range);
								int tem = values [i];
								values [i] = values [j];
								values [j] = tem;
						}

						int[] result = new int[count];
						Array.Copy (values, result, count);
						return result;
				}

				/// <summary>
				/// Whole seconds since 1970-01-01 UTC. A local time is converted to UTC first.
				/// </summary>
				public static long ConvertToUnixTime (DateTime date)
				{
						return (long)Math.Floor ((date.ToUniversalTime () - unixEpoch).TotalSeconds);
				}

				/// <summary>
				/// The UTC time that many seconds after 1970-01-01 UTC.
				/// </summary>
				public static DateTime UnixTimeToDateTime (long unixTime)
				{
						return unixEpoch.AddSeconds (unixTime);
				}
		}
}
