/*
 * Groups numeric source type IDs into fixed lists that callers use to tell C3 device families
 * apart. The PC5 and DFC5 lists hold the DeviceTypeID values of the C3 device classes, and the
 * combining methods join pairs of lists. Each method builds a new list on every call, so a caller
 * may change the result without affecting later calls.
 */
using System.Collections.Generic;
using DORLATIX.Channels;

namespace DORLATIX.Devices.PC5.C3
{
	public static  class C3Devices
	{
		public static List<SourceTypeID> GetPC5TypeDevices()
		{
			// These nine values are the DeviceTypeID attributes of the PC5-family classes,
			// including 980 for the PC6 class, so a new class in this family needs its ID added
			// here.
			return new List<SourceTypeID>
			{
				(SourceTypeID)(ushort)999,
				(SourceTypeID)(ushort)980,
				(SourceTypeID)(ushort)990,
				(SourceTypeID)(ushort)889,
				(SourceTypeID)(ushort)888,
				(SourceTypeID)(ushort)887,
				(SourceTypeID)(ushort)886,
				(SourceTypeID)(ushort)885,
				(SourceTypeID)(ushort)884
			};
		}

		public static List<SourceTypeID> GetAssociatedPC5TypeDevices()
		{
			return new List<SourceTypeID>
			{
				(SourceTypeID)(ushort)1,
				(SourceTypeID)(ushort)809,
				(SourceTypeID)(ushort)803,
				(SourceTypeID)(ushort)804,
				(SourceTypeID)(ushort)805,
				(SourceTypeID)(ushort)806,
				(SourceTypeID)(ushort)9,
				(SourceTypeID)(ushort)8,
				(SourceTypeID)(ushort)7
			};
		}

		public static List<SourceTypeID> GetDFC5TypeDevices()
		{
			// Eleven IDs matching the DFC5-family classes, including 981, 982 and 983 for the
			// DFC6, FM6 and PCFC6 classes.
			return new List<SourceTypeID>
			{
				(SourceTypeID)(ushort)998,
				(SourceTypeID)(ushort)981,
				(SourceTypeID)(ushort)997,
				(SourceTypeID)(ushort)996,
				(SourceTypeID)(ushort)995,
				(SourceTypeID)(ushort)994,
				(SourceTypeID)(ushort)993,
				(SourceTypeID)(ushort)992,
				(SourceTypeID)(ushort)991,
				(SourceTypeID)(ushort)982,
				(SourceTypeID)(ushort)983
			};
		}
		public static List<SourceTypeID> GetAssociatedDFC5TypeDevices()
		{
			return new List<SourceTypeID>
			{
				(SourceTypeID)(ushort)12,
				(SourceTypeID)(ushort)810,
				(SourceTypeID)(ushort)14,
				(SourceTypeID)(ushort)13,
				(SourceTypeID)(ushort)15,
				(SourceTypeID)(ushort)16,
				(SourceTypeID)(ushort)800,
				(SourceTypeID)(ushort)801,
				(SourceTypeID)(ushort)802,
				(SourceTypeID)(ushort)811,
				(SourceTypeID)(ushort)812
			};
		}
		
		public static List<SourceTypeID> GetAllC3Devices()
		{
			// The result is the PC5 IDs followed by the DFC5 IDs in list order, 9 + 11 = 20.
			// Duplicates are not removed, though the two lists share none.
			List<SourceTypeID> devices = new List<SourceTypeID>();
			foreach (SourceTypeID id in GetPC5TypeDevices())
			{
				devices.Add(id);
			}
			foreach (SourceTypeID id in GetDFC5TypeDevices())
			{
				devices.Add(id);
			}
			return devices;
		}

		public static List<SourceTypeID> GetAllAssociatedDevices()
		{
			List<SourceTypeID> devices = new List<SourceTypeID>();
			foreach (SourceTypeID id in GetAssociatedPC5TypeDevices())
			{
				devices.Add(id);
			}
			foreach (SourceTypeID id in GetAssociatedDFC5TypeDevices())
			{
				devices.Add(id);
			}
			return devices;
		}

		public static List<SourceTypeID> GetPC5TypeContributors()
		{
			// Holds the associated PC5 IDs plus the SFM pair (2, 807) and the IGN pair (3, 808),
			// giving 9 + 4 = 13 IDs in a different order.
			return new List<SourceTypeID>
			{
				(SourceTypeID)(ushort)1,
				(SourceTypeID)(ushort)809,
				(SourceTypeID)(ushort)2,
				(SourceTypeID)(ushort)3,
				(SourceTypeID)(ushort)803,
				(SourceTypeID)(ushort)804,
				(SourceTypeID)(ushort)806,
				(SourceTypeID)(ushort)9,
				(SourceTypeID)(ushort)805,
				(SourceTypeID)(ushort)8,
				(SourceTypeID)(ushort)7,
				(SourceTypeID)(ushort)808,
				(SourceTypeID)(ushort)807
			};
		}

		public static List<SourceTypeID> GetAssociatedSFMTypeDevices()
		{
			return new List<SourceTypeID>
			{
				(SourceTypeID)(ushort)2,
				(SourceTypeID)(ushort)807
			};
		}
		public static List<SourceTypeID> GetAssociatedIGNTypeDevices()
		{
			return new List<SourceTypeID>
			{
				(SourceTypeID)(ushort)3,
				(SourceTypeID)(ushort)808
			};
		}

		public static List<SourceTypeID> GetPC6Devices()
		{
			// 809 also appears in the associated PC5 list, and 810, 811 and 812 in the associated
			// DFC5 list.
			return new List<SourceTypeID>
			{
				(SourceTypeID)(ushort)809,
				(SourceTypeID)(ushort)811,
				(SourceTypeID)(ushort)812,
				(SourceTypeID)(ushort)810
			};
		}
	}
}
