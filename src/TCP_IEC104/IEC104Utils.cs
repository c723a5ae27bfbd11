/*
 * Holds static lookup tables for IEC 60870-5-104 ASDU type identifiers: a number-to-name
 * dictionary filled in the static constructor, its inverted name-to-number copy, and arrays of
 * "label|name" strings grouped by kind of information object. getASDUType turns one of those
 * labelled strings into its numeric type through the inverted dictionary, so it relies on the
 * static constructor having completed.
 */
using System;
using System.Collections.Generic;

namespace IxsaNor.TCP_IEC104
{
	public static class IEC104Utils
	{
		public static string[] Group = new string[]
		{
			"20",
			"21",
			"22",
			"23",
			"24",
			"25",
			"26",
			"27",
			"28",
			"29",
			"30",
			"31",
			"32",
			"33",
			"34",
			"35",
			"36"
		};

		/// <summary>
		/// Every name listed here is a key of asduStringToInt, so each can be converted to its
		/// number.
		/// </summary>
		public static string[] ASDU = new string[]
		{
			"M_SP_NA_1",
			"M_SP_TA_1",
			"M_SP_TB_1",
			"M_BO_NA_1",
			"M_BO_TA_1",
			"M_BO_TB_1",
			"M_ME_NB_1",
			"M_ME_TB_1",
			"M_ME_TE_1",
			"M_ME_NC_1",
			"M_ME_TC_1",
			"M_ME_TF_1",
			"M_IT_NA_1"
		};

		public static Dictionary<int, string> asduIntToString = new Dictionary<int, string>();
		public static Dictionary<string, int> asduStringToInt = new Dictionary<string, int>();

		/// <summary>
		/// Each entry joins a display label and a type name with '|'. Every name in these grouped
		/// arrays has an entry in the dictionaries.
		/// </summary>
		public static string[] ASDU_single_point = new string[]
		{
			"单点信息|M_SP_NA_1",
			"带时标的单点信息|M_SP_TA_1",
			"带CP56Time2a时标的单点信息|M_SP_TB_1",
			"双点信息|M_DP_NA_1",
			"带时标的双点信息|M_DP_TA_1",
			"带CP56Time2a时标的双点信息|M_DP_TB_1",
			"单点命令|C_SC_NA_1",
			"带CP56Time2a时标的单点命令|C_SC_TA_1",
			"双点命令|C_DC_NA_1",
			"带CP56Time2a时标的双点命令|C_DC_TA_1"
		};

		public static string[] ASDU_BitString32 = new string[]
		{
			"32比特串|M_BO_NA_1",
			"带时标的32比特串|M_BO_TA_1",
			"带CP56Time2a时标的32比特串|M_BO_TB_1",
			"设置32比特串|C_BO_NA_1",
			"设置带CP56Time2a时标的32比特串|C_BO_TA_1"
		};

		public static string[] ASDU_MeasuredValueScaled = new string[]
		{
			"标度化值|M_ME_NB_1",
			"带时标的标度化值|M_ME_TB_1",
			"带CP56Time2a时标的标度化值|M_ME_TE_1",
			"设置标度化值|C_SE_NB_1",
			"设置带CP56Time2a时标的标度化值|C_SE_TB_1"
		};

		public static string[] ASDU_MeasuredValueShort = new string[]
		{
			"短浮点值|M_ME_NC_1",
			"带时标的短浮点值|M_ME_TC_1",
			"带CP56Time2a时标的短浮点值|M_ME_TF_1",
			"设置短浮点值|C_SE_NC_1",
			"设置带CP56Time2a时标的短浮点值|C_SE_TC_1"
		};

		public static string[] ASDU_BinaryCounterReading = new string[] { "累计量|M_IT_NA_1" };

		static IEC104Utils()
		{
			asduIntToString.Add(1, "M_SP_NA_1");
			asduIntToString.Add(2, "M_SP_TA_1");
			asduIntToString.Add(30, "M_SP_TB_1");
			asduIntToString.Add(7, "M_BO_NA_1");
			asduIntToString.Add(8, "M_BO_TA_1");
			asduIntToString.Add(33, "M_BO_TB_1");
			asduIntToString.Add(11, "M_ME_NB_1");
			asduIntToString.Add(12, "M_ME_TB_1");
			asduIntToString.Add(35, "M_ME_TE_1");
			asduIntToString.Add(13, "M_ME_NC_1");
			asduIntToString.Add(14, "M_ME_TC_1");
			asduIntToString.Add(36, "M_ME_TF_1");
			asduIntToString.Add(15, "M_IT_NA_1");
			asduIntToString.Add(3, "M_DP_NA_1");
			asduIntToString.Add(4, "M_DP_TA_1");
			asduIntToString.Add(31, "M_DP_TB_1");
			asduIntToString.Add(45, "C_SC_NA_1");
			asduIntToString.Add(46, "C_DC_NA_1");
			asduIntToString.Add(49, "C_SE_NB_1");
			asduIntToString.Add(50, "C_SE_NC_1");
			asduIntToString.Add(51, "C_BO_NA_1");
			asduIntToString.Add(58, "C_SC_TA_1");
			asduIntToString.Add(59, "C_DC_TA_1");
			asduIntToString.Add(62, "C_SE_TB_1");
			asduIntToString.Add(63, "C_SE_TC_1");
			asduIntToString.Add(64, "C_BO_TA_1");
			// Runs only after all pairs are added, so the inverse covers every one. A repeated
			// name would throw here, and because this is a type initializer the failure would
			// appear as TypeInitializationException on first use.
			foreach (KeyValuePair<int, string> item in asduIntToString)
			{
				if (asduStringToInt.ContainsKey(item.Value))
				{
					throw new ArgumentException("原字典中存在重复的值，无法进行键值置换。");
				}
				asduStringToInt.Add(item.Value, item.Key);
			}
		}

		/// <summary>
		/// For "短浮点值|M_ME_NC_1" the part after the bar, M_ME_NC_1, maps to 13. Input without '|'
		/// throws IndexOutOfRangeException, and an unknown name throws KeyNotFoundException.
		/// </summary>
		public static int getASDUType(string asdu)
		{
			string[] array = asdu.Split('|');
			return asduStringToInt[array[1]];
		}
	}
}
