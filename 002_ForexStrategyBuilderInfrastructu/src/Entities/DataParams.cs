using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// What to load for a data set and how to filter it: the file, the data horizon and the data
    /// source's checks. Being a struct, each holder has its own copy.
    /// </summary>
    public struct DataParams
    {
        /// <summary> Data source name </summary>
        public string DataSourceName { get; set; }

        /// <summary> Symbol </summary>
        public string Symbol { get; set; }

        /// <summary> Period </summary>
        public DataPeriod Period { get; set; }

        /// <summary> Id of the data set </summary>
        public DataId DataId { get; set; }

        /// <summary> Path of the data file </summary>
        public string Path { get; set; }

        /// <summary> First date of the data, when IsUseStartDate is set </summary>
        public DateTime StartDate { get; set; }

        /// <summary> Last date of the data, when IsUseEndDate is set </summary>
        public DateTime EndDate { get; set; }

        /// <summary> Whether the data starts at StartDate </summary>
        public bool IsUseStartDate { get; set; }

        /// <summary> Whether the data ends at EndDate </summary>
        public bool IsUseEndDate { get; set; }

        /// <summary> Maximum bars of regular data </summary>
        public int MaximumBars { get; set; }

        /// <summary> Maximum bars of intrabar (long) data </summary>
        public int MaxIntrabarBars { get; set; }

        /// <summary> Fewer bars than this count as not loaded </summary>
        public int MinimumBars { get; set; }

        /// <summary> Check the data after loading </summary>
        public bool IsCheckDataAtLoad { get; set; }

        /// <summary> Cut off bad data at the beginning </summary>
        public bool IsCutOffBadData { get; set; }

        /// <summary> Cut off Saturday and Sunday bars </summary>
        public bool IsCutOffSatSunData { get; set; }

        /// <summary> Fill in the gaps between bars </summary>
        public bool IsFillInDataGaps { get; set; }

        /// <summary> Cache the parsed data </summary>
        public bool IsCacheData { get; set; }

        /// <summary> Whether the data is loaded as long (intrabar) data </summary>
        public bool IsLongData { get; set; }

        /// <summary> The parameters as translated info records </summary>
        public InfoRecord[] GetInfoRecords(ITranslationManager translationManager)
        {
            Func<string, string> t = phrase => translationManager.T("Statistics", phrase);
            Func<bool, string> yesNo = value => t(value ? "Yes" : "No");
            var records = new List<InfoRecord>
            {
                new InfoRecord {Name = t("Data source"), Value = DataSourceName},
                new InfoRecord {Name = t("Symbol"), Value = Symbol},
                new InfoRecord {Name = t("Period"), Value = Period.ToString()},
                new InfoRecord {Name = t("Maximum bars"), Value = (IsLongData ? MaxIntrabarBars : MaximumBars).ToString()},
                new InfoRecord {Name = t("Minimum bars"), Value = MinimumBars.ToString()},
                new InfoRecord {Name = t("Start date"), Value = IsUseStartDate ? StartDate.ToString("yyyy-MM-dd") : t("Not used")},
                new InfoRecord {Name = t("End date"), Value = IsUseEndDate ? EndDate.ToString("yyyy-MM-dd") : t("Not used")},
                new InfoRecord {Name = t("Check data at load"), Value = yesNo(IsCheckDataAtLoad)},
                new InfoRecord {Name = t("Cut off bad data"), Value = yesNo(IsCutOffBadData)},
                new InfoRecord {Name = t("Cut off Sat / Sun data"), Value = yesNo(IsCutOffSatSunData)},
                new InfoRecord {Name = t("Fill in data gaps"), Value = yesNo(IsFillInDataGaps)},
                new InfoRecord {Name = t("Cache data files"), Value = yesNo(IsCacheData)}
            };
            return records.ToArray();
        }
    }
}
