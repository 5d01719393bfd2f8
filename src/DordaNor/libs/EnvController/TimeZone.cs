/*
 * Holds a fixed list of named time zones and a table that pairs each name with an integer value,
 * plus a lookup of the operating system's time zones by id. The enum's own numbers and the table's
 * values are separate numbering schemes: India_Standard_Time is 190 in the enum but maps to 330 in
 * the table. The system list is read once and then shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DordaNor.libs.EnvController
{
    public static class TimeZone
    {
        /// <summary>
        /// The member numbers are not consecutive, so casting an arbitrary int to this enum can
        /// produce a value that has no name and no entry in the table.
        /// </summary>
        public enum TimeZoneEnum
        {
            Dateline_Standard_Time = 0,
            Samoa_Standard_Time = 1,
            Hawaiian_Standard_Time = 2,
            Alaskan_Standard_Time = 3,
            Pacific_Standard_Time = 4,
            Mountain_Standard_Time = 10,
            Mexico_Standard_Time_2 = 13,
            US_Mountain_Standard_Time = 15,
            Central_Standard_Time = 20,
            Canada_Central_Standard_Time = 25,
            Mexico_Standard_Time = 30,
            Central_America_Standard_Time = 33,
            Eastern_Standard_Time = 35,
            US_Eastern_Standard_Time = 40,
            SA_Pacific_Standard_Time = 45,
            Atlantic_Standard_Time = 50,
            SA_Western_Standard_Time = 55,
            Pacific_SA_Standard_Time = 56,
            Newfoundland_and_Labrador_Standard_Time = 60,
            E_South_America_Standard_Time = 65,
            SA_Eastern_Standard_Time = 70,
            Greenland_Standard_Time = 73,
            Mid_Atlantic_Standard_Time = 75,
            Azores_Standard_Time = 80,
            Cape_Verde_Standard_Time = 83,
            GMT_Standard_Time = 85,
            Greenwich_Standard_Time = 90,
            Central_Europe_Standard_Time = 95,
            Central_European_Standard_Time = 100,
            Romance_Standard_Time = 105,
            W_Europe_Standard_Time = 110,
            W_Central_Africa_Standard_Time = 113,
            E_Europe_Standard_Time = 115,
            Egypt_Standard_Time = 120,
            FLE_Standard_Time = 125,
            GTB_Standard_Time = 130,
            Israel_Standard_Time = 135,
            South_Africa_Standard_Time = 140,
            Russian_Standard_Time = 145,
            Turkey_Standard_Time = 146,
            Arab_Standard_Time = 150,
            E_Africa_Standard_Time = 155,
            Arabic_Standard_Time = 158,
            Iran_Standard_Time = 160,
            Arabian_Standard_Time = 165,
            Caucasus_Standard_Time = 170,
            Transitional_Islamic_State_of_Afghanistan_Standard_Time = 175,
            Ekaterinburg_Standard_Time = 180,
            West_Asia_Standard_Time = 185,
            India_Standard_Time = 190,
            Nepal_Standard_Time = 193,
            Central_Asia_Standard_Time = 195,
            Sri_Lanka_Standard_Time = 200,
            N_Central_Asia_Standard_Time = 201,
            Myanmar_Standard_Time = 203,
            SE_Asia_Standard_Time = 205,
            North_Asia_Standard_Time = 207,
            China_Standard_Time = 210,
            Singapore_Standard_Time = 215,
            Taipei_Standard_Time = 220,
            W_Australia_Standard_Time = 225,
            North_Asia_East_Standard_Time = 227,
            Korea_Standard_Time = 230,
            Tokyo_Standard_Time = 235,
            Yakutsk_Standard_Time = 240,
            AUS_Central_Standard_Time = 245,
            Cen_Australia_Standard_Time = 250,
            AUS_Eastern_Standard_Time = 255,
            E_Australia_Standard_Time = 260,
            Tasmania_Standard_Time = 265,
            Vladivostok_Standard_Time = 270,
            West_Pacific_Standard_Time = 275,
            Central_Pacific_Standard_Time = 280,
            Fiji_Islands_Standard_Time = 285,
            New_Zealand_Standard_Time = 290,
            Tonga_Standard_Time= 300
        }

        /// <summary>
        /// The list is filled once, when the class is first used, and is public and mutable, so
        /// every caller sees any change made to it. Its ids come from the operating system, so the
        /// same zone can carry different ids on different platforms.
        /// </summary>
        public static List<TimeZoneInfo> TimeZoneInfos = TimeZoneInfo.GetSystemTimeZones().ToList(); 
        /// <summary>
        /// Each enum member has exactly one entry, and several members share a value: Mountain,
        /// Mexico 2 and US Mountain all map to -420. The table is private and is read only through
        /// GetTimeZoneUTCValue.
        /// </summary>
        private static Dictionary<TimeZoneEnum, int> TimeZoneUTCValue = new Dictionary<TimeZoneEnum, int> {
            { TimeZoneEnum.Dateline_Standard_Time ,-720 },
            { TimeZoneEnum.Samoa_Standard_Time ,-660 },
            { TimeZoneEnum.Hawaiian_Standard_Time ,-600 },
            { TimeZoneEnum.Alaskan_Standard_Time ,-540 },
            { TimeZoneEnum.Pacific_Standard_Time ,-480 },
            { TimeZoneEnum.Mountain_Standard_Time ,-420 },
            { TimeZoneEnum.Mexico_Standard_Time_2 ,-420 },
            { TimeZoneEnum.US_Mountain_Standard_Time ,-420 },
            { TimeZoneEnum.Central_Standard_Time ,-360 },
            { TimeZoneEnum.Canada_Central_Standard_Time ,-360 },
            { TimeZoneEnum.Mexico_Standard_Time ,-360 },
            { TimeZoneEnum.Central_America_Standard_Time ,-360 },
            { TimeZoneEnum.Eastern_Standard_Time ,-300 },
            { TimeZoneEnum.US_Eastern_Standard_Time ,-300 },
            { TimeZoneEnum.SA_Pacific_Standard_Time ,-300 },
            { TimeZoneEnum.Atlantic_Standard_Time ,-240 },
            { TimeZoneEnum.SA_Western_Standard_Time ,-240 },
            { TimeZoneEnum.Pacific_SA_Standard_Time ,-240 },
            { TimeZoneEnum.Newfoundland_and_Labrador_Standard_Time ,-210 },
            { TimeZoneEnum.E_South_America_Standard_Time ,-180 },
            { TimeZoneEnum.SA_Eastern_Standard_Time ,-180 },
            { TimeZoneEnum.Greenland_Standard_Time ,-120 },
            { TimeZoneEnum.Mid_Atlantic_Standard_Time ,-120 },
            { TimeZoneEnum.Azores_Standard_Time ,-60 },
            { TimeZoneEnum.Cape_Verde_Standard_Time ,-60 },
            { TimeZoneEnum.GMT_Standard_Time ,0 },
            { TimeZoneEnum.Greenwich_Standard_Time ,0 },
            { TimeZoneEnum.Central_Europe_Standard_Time ,60 },
            { TimeZoneEnum.Central_European_Standard_Time ,60 },
            { TimeZoneEnum.Romance_Standard_Time ,60 },
            { TimeZoneEnum.W_Europe_Standard_Time ,60 },
            { TimeZoneEnum.W_Central_Africa_Standard_Time ,60 },
            { TimeZoneEnum.E_Europe_Standard_Time ,120 },
            { TimeZoneEnum.Egypt_Standard_Time ,120 },
            { TimeZoneEnum.FLE_Standard_Time ,120 },
            { TimeZoneEnum.GTB_Standard_Time ,120 },
            { TimeZoneEnum.Israel_Standard_Time ,120 },
            { TimeZoneEnum.South_Africa_Standard_Time ,120 },
            { TimeZoneEnum.Russian_Standard_Time ,180 },
            { TimeZoneEnum.Turkey_Standard_Time ,180 },
            { TimeZoneEnum.Arab_Standard_Time ,180 },
            { TimeZoneEnum.E_Africa_Standard_Time ,180 },
            { TimeZoneEnum.Arabic_Standard_Time ,180 },
            { TimeZoneEnum.Iran_Standard_Time ,210 },
            { TimeZoneEnum.Arabian_Standard_Time ,240 },
            { TimeZoneEnum.Caucasus_Standard_Time ,240 },
            { TimeZoneEnum.Transitional_Islamic_State_of_Afghanistan_Standard_Time ,270 },
            { TimeZoneEnum.Ekaterinburg_Standard_Time ,300 },
            { TimeZoneEnum.West_Asia_Standard_Time ,300 },
            { TimeZoneEnum.India_Standard_Time ,330 },
            { TimeZoneEnum.Nepal_Standard_Time ,345 },
            { TimeZoneEnum.Central_Asia_Standard_Time ,360 },
            { TimeZoneEnum.Sri_Lanka_Standard_Time ,330 },
            { TimeZoneEnum.N_Central_Asia_Standard_Time ,360 },
            { TimeZoneEnum.Myanmar_Standard_Time ,390 },
            { TimeZoneEnum.SE_Asia_Standard_Time ,420 },
            { TimeZoneEnum.North_Asia_Standard_Time ,420 },
            { TimeZoneEnum.China_Standard_Time ,480 },
            { TimeZoneEnum.Singapore_Standard_Time ,480 },
            { TimeZoneEnum.Taipei_Standard_Time ,480 },
            { TimeZoneEnum.W_Australia_Standard_Time ,480 },
            { TimeZoneEnum.North_Asia_East_Standard_Time ,480 },
            { TimeZoneEnum.Korea_Standard_Time ,540 },
            { TimeZoneEnum.Tokyo_Standard_Time ,540 },
            { TimeZoneEnum.Yakutsk_Standard_Time ,540 },
            { TimeZoneEnum.AUS_Central_Standard_Time ,570 },
            { TimeZoneEnum.Cen_Australia_Standard_Time ,570 },
            { TimeZoneEnum.AUS_Eastern_Standard_Time ,600 },
            { TimeZoneEnum.E_Australia_Standard_Time ,600 },
            { TimeZoneEnum.Tasmania_Standard_Time ,600 },
            { TimeZoneEnum.Vladivostok_Standard_Time ,600 },
            { TimeZoneEnum.West_Pacific_Standard_Time ,600 },
            { TimeZoneEnum.Central_Pacific_Standard_Time ,660 },
            { TimeZoneEnum.Fiji_Islands_Standard_Time ,720 },
            { TimeZoneEnum.New_Zealand_Standard_Time ,720 },
            { TimeZoneEnum.Tonga_Standard_Time, 780 }
        };

        /// <summary>
        /// Returns the stored integer unchanged. For example, Tonga_Standard_Time gives 780 and
        /// GMT_Standard_Time gives 0. A member cast from a number that is not in the table throws
        /// KeyNotFoundException.
        /// </summary>
        public static int GetTimeZoneUTCValue(TimeZoneEnum timezone)
        {
            return TimeZoneUTCValue[timezone];
        }

        /// <summary>
        /// Scans the cached system list in order and returns the first zone whose Id is an exact,
        /// case-sensitive match. If none matches, including for a null or empty Id, it returns
        /// null, so callers must check the result.
        /// </summary>
        public static TimeZoneInfo GetTimeZoneInfoById(string Id)
        {
            foreach (var timeZoneInfo in TimeZoneInfos)
            {
                if(timeZoneInfo.Id == Id)
                {
                    return timeZoneInfo;
                }
            }
            return null;
        }

    }
}
