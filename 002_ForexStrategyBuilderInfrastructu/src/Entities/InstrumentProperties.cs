using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Trading properties of one instrument. Point, Pip and IsFiveDigits follow Digits once
    /// SetPrecision is called.
    /// </summary>
    public class InstrumentProperties : IInstrumentProperties
    {
        /// <summary> Empty properties, to be filled in by the caller </summary>
        public InstrumentProperties()
        {
        }

        /// <summary>
        /// Default properties of a new instrument. A Forex symbol is read as base currency and
        /// price currency, three letters each, for example "EURUSD".
        /// </summary>
        public InstrumentProperties(string symbol, InstrumentType instrType)
        {
            bool isForex = instrType == InstrumentType.Forex;
            Symbol = symbol;
            InstrType = instrType;
            BaseCurrency = isForex ? symbol.Substring(0, 3) : string.Empty;
            PriceIn = isForex ? symbol.Substring(3, 3) : "USD";
            Comment = isForex ? BaseCurrency + " vs " + PriceIn : symbol + " " + instrType;
            BaseFileName = symbol;
            Digits = isForex ? (PriceIn == "JPY" ? 3 : 5) : 2;
            LotSize = isForex ? 100000 : 100;
            Spread = isForex ? 20 : 4;
            MinLot = 0.01;
            MaxLot = 100;
            LotStep = 0.01;
            RateToUSD = 1;
            RateToEUR = 1;
            RateToGBP = 1;
            RateToJPY = 1/100.0;
            SetPrecision();
        }

        public string Symbol { get; set; }
        public InstrumentType InstrType { get; set; }
        public string Comment { get; set; }
        public string PriceIn { get; set; }
        public string BaseCurrency { get; set; }
        public string BaseFileName { get; set; }
        public int LotSize { get; set; }
        public int Slippage { get; set; }
        public double Spread { get; set; }
        public double SwapLong { get; set; }
        public double SwapShort { get; set; }
        public double Commission { get; set; }
        public CommissionType SwapType { get; set; }
        public CommissionType CommissionType { get; set; }
        public CommissionScope CommissionScope { get; set; }
        public CommissionTime CommissionTime { get; set; }
        public int Digits { get; set; }
        public double Point { get; set; }
        public double Pip { get; set; }
        public bool IsFiveDigits { get; set; }
        public double StopLevel { get; set; }
        public double TickValue { get; set; }
        public double MinLot { get; set; }
        public double MaxLot { get; set; }
        public double LotStep { get; set; }
        public double MarginRequired { get; set; }
        public double RateToUSD { get; set; }
        public double RateToEUR { get; set; }
        public double RateToGBP { get; set; }
        public double RateToJPY { get; set; }

        /// <summary>
        /// Sets Point, IsFiveDigits and Pip from Digits. For example, 5 digits give a point of
        /// 0.00001 and a pip of 0.0001.
        /// </summary>
        public void SetPrecision()
        {
            Point = Math.Round(Math.Pow(10, -Digits), Digits);
            IsFiveDigits = Digits == 3 || Digits == 5;
            Pip = IsFiveDigits ? 10*Point : Point;
        }

        /// <summary> A copy; every member is a value or a string, so the copy is independent </summary>
        public InstrumentProperties GetClone()
        {
            return (InstrumentProperties) MemberwiseClone();
        }

        /// <summary> The properties as translated info records </summary>
        public InfoRecord[] GetInfoRecords(ITranslationManager translationManager)
        {
            Func<string, string> t = phrase => translationManager.T("Statistics", phrase);
            string points = " " + t("points");
            var records = new List<InfoRecord>
            {
                new InfoRecord {Name = t("Symbol"), Value = Symbol},
                new InfoRecord {Name = t("Type"), Value = InstrType.ToString()},
                new InfoRecord {Name = t("Comment"), Value = Comment},
                new InfoRecord {Name = t("Digits"), Value = Digits.ToString()},
                new InfoRecord {Name = t("Point value"), Value = Point.ToString("F" + Digits)},
                new InfoRecord {Name = t("Lot size"), Value = LotSize.ToString()},
                new InfoRecord {Name = t("Spread"), Value = Spread.ToString("F2") + points},
                new InfoRecord {Name = t("Swap long"), Value = SwapLong.ToString("F2") + " " + t(SwapType.ToString().ToLower())},
                new InfoRecord {Name = t("Swap short"), Value = SwapShort.ToString("F2") + " " + t(SwapType.ToString().ToLower())},
                new InfoRecord {Name = t("Commission"), Value = Commission.ToString("F2") + " " + t(CommissionType.ToString().ToLower())},
                new InfoRecord {Name = t("Slippage"), Value = Slippage + points},
                new InfoRecord {Name = t("Price in"), Value = PriceIn}
            };
            return records.ToArray();
        }
    }
}
