/*
 * Turns an XML document of instrument definitions into a dictionary of InstrumentProperties keyed
 * by symbol. ParseInstruments walks each instrument element and reads its child elements. It
 * passes numeric text to ParseFloat or Int32.Parse, and option text to the three enum mappers. A
 * malformed value in a field read by ParseFloat is logged and becomes zero. Other failures are
 * published with the method's locals through ExceptionManager and rethrown, so the caller gets
 * either the full dictionary or an exception.
 */
namespace ForexStrategyBuilder.Core.Setup
{
    using ForexStrategyBuilder.Infrastructure;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Infrastructure.Enums;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using ns0;

    public class ImportInstrumentXml : IImportInstrumentXml
    {
        /// <summary>
        /// Receives parse errors from both ParseInstruments and ParseFloat; it is set once by the
        /// constructor.
        /// </summary>
        private readonly ILogger _logger;

        public ImportInstrumentXml(ILogger logger) 
        {
            // Rejecting null here lets the parsing methods call _logger without further checks.
            if (logger == null) 
                throw new ArgumentNullException("logger");
            _logger = logger;
        }

        public Dictionary<string, InstrumentProperties> ParseInstruments(XmlDocument xmlInstruments)
        {
            Dictionary<string, InstrumentProperties> instruments = null;
            System.Collections.IEnumerator enumerator = null;
            XmlNode instrument = null;
            string symbol = String.Empty;
            InstrumentType instrumentType = InstrumentType.Unknown;
            InstrumentProperties ip = null;
            XmlNode xmlNode = null;
            IDisposable disposable = null;
            Exception exception = null;

            try
            {
                // Sizing the dictionary to the number of instrument elements avoids regrowth; a
                // null document throws here and reaches only the outer catch, so it is published
                // but not logged.
                instruments = new Dictionary<string, InstrumentProperties>(
                    xmlInstruments.GetElementsByTagName("instrument").Count);

                try
                {
                    enumerator = xmlInstruments.GetElementsByTagName("instrument").GetEnumerator();

                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            instrument = (XmlNode)enumerator.Current;

                            // Every element read up to baseFileName is required: SelectSingleNode
                            // returns null for a missing child, so InnerText throws
                            // NullReferenceException and the whole parse aborts.
                            symbol = instrument.SelectSingleNode("symbol").InnerText;
                            // Enum.Parse here is case-sensitive and throws on a name
                            // InstrumentType does not define, unlike the forgiving mappers below.
                            instrumentType = (InstrumentType)Enum.Parse(typeof(InstrumentType),
                                instrument.SelectSingleNode("instrumentType").InnerText);
                            ip = new InstrumentProperties(symbol, instrumentType);
                            ip.Comment = instrument.SelectSingleNode("comment").InnerText;
                            // Int32.Parse uses the current culture and, unlike ParseFloat, throws
                            // on bad text, which aborts the parse.
                            ip.Digits = Int32.Parse(instrument.SelectSingleNode("digits").InnerText);
                            // The contractSize element feeds LotSize.
                            ip.LotSize = Int32.Parse(instrument.SelectSingleNode("contractSize").InnerText);
                            ip.Spread = ParseFloat(instrument.SelectSingleNode("spread").InnerText);
                            // Swap type shares the commission-type vocabulary, so "Points",
                            // "Money" and "Percents" are accepted here too.
                            ip.SwapType = ParseCommissionType(instrument.SelectSingleNode("swapType").InnerText);
                            ip.SwapLong = ParseFloat(instrument.SelectSingleNode("swapLong").InnerText);
                            ip.SwapShort = ParseFloat(instrument.SelectSingleNode("swapShort").InnerText);
                            ip.CommissionType = ParseCommissionType(instrument.SelectSingleNode("commissionType").InnerText);
                            ip.CommissionScope = ParseCommissionScope(instrument.SelectSingleNode("commissionScope").InnerText);
                            ip.CommissionTime = ParseCommissionTime(instrument.SelectSingleNode("commissionTime").InnerText);
                            ip.Commission = ParseFloat(instrument.SelectSingleNode("commission").InnerText);
                            ip.Slippage = Int32.Parse(instrument.SelectSingleNode("slippage").InnerText);
                            ip.PriceIn = instrument.SelectSingleNode("priceIn").InnerText;
                            ip.RateToUSD = ParseFloat(instrument.SelectSingleNode("rateToUSD").InnerText);
                            ip.RateToEUR = ParseFloat(instrument.SelectSingleNode("rateToEUR").InnerText);
                            ip.BaseFileName = instrument.SelectSingleNode("baseFileName").InnerText;

                            // rateToGBP and rateToJPY may be absent; their properties are then
                            // left untouched.
                            xmlNode = instrument.SelectSingleNode("rateToGBP");
                            if (xmlNode != null)
                                ip.RateToGBP = ParseFloat(xmlNode.InnerText);
                            xmlNode = instrument.SelectSingleNode("rateToJPY");
                            if (xmlNode != null)
                                ip.RateToJPY = ParseFloat(xmlNode.InnerText);

                            // Add throws ArgumentException on a repeated symbol, so a duplicate
                            // aborts the parse instead of overwriting the earlier entry.
                            instruments.Add(symbol, ip);
                        }
                    }
                    finally
                    {
                        // The enumerator is disposed if it supports IDisposable, whether the loop
                        // ends normally or throws.
                        disposable = enumerator as IDisposable;
                        if (disposable != null)
                            disposable.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                    // Only the message is logged; the rethrow lets the outer handler publish the
                    // full exception as well.
                    _logger.LogError("Parsing Instruments: {0}", exception.Message);
                    throw;
                }

                return instruments;
            }
            catch (Exception ex)
            {
                // Publishes the exception with every local, so the state at failure, such as the
                // last symbol read, is recorded before rethrowing.
                ExceptionManager.Publish(ex, this, xmlInstruments, instruments, enumerator, instrument, symbol, instrumentType, 
                    ip, xmlNode, disposable, exception);
                throw;
            }
        }

        /// <summary>
        /// Accepts either a comma or a period as the decimal mark by converting both to the current
        /// culture's separator before parsing; with a period culture, "0,0001" becomes "0.0001" and
        /// parses to 0.0001.
        /// </summary>
        private float ParseFloat(string input)
        {
            float rate = 0f;
            string decimalSeparator = String.Empty;
            Exception exception = null;

            try
            {
                rate = 0.0f;
                decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                input = input.Replace(",", decimalSeparator);
                input = input.Replace(".", decimalSeparator);
                try
                {
                    // Unparsable text is logged and yields 0 instead of an exception, so a bad
                    // spread, swap, commission or rate value becomes zero while parsing continues.
                    rate = Single.Parse(input);
                }
                catch (Exception ex)
                {
                    exception = ex;
                    _logger.LogError("Parsing Instruments: {0}", exception.Message);
                }
                return rate;
            }
            catch (Exception ex)
            {
                // Reached for failures outside the inner parse, such as a null input at Replace;
                // these are published and rethrown.
                ExceptionManager.Publish(ex, this, input, rate, decimalSeparator, exception);
                throw;
            }
        }

        private CommissionType ParseCommissionType(string input)
        {
            try
            {
                // Only the exact capitalized or lowercase spellings match, and "Points" counts as
                // pips; anything else, such as "PIPS", falls back to pips.
                switch (input)
                {
                    case "Points":
                        return CommissionType.pips;
                    case "pips":
                        return CommissionType.pips;
                    case "Money":
                        return CommissionType.money;
                    case "money":
                        return CommissionType.money;
                    case "Percents":
                        return CommissionType.percents;
                    case "percents":
                        return CommissionType.percents;
                    default:
                        return CommissionType.pips;
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, input);
                throw;
            }
        }

        private CommissionScope ParseCommissionScope(string input)
        {
            try
            {
                // Anything other than exactly "Lot", "lot", "Deal" or "deal" falls back to lot.
                switch (input)
                {
                    case "Lot":
                        return CommissionScope.lot;
                    case "lot":
                        return CommissionScope.lot;
                    case "Deal":
                        return CommissionScope.deal;
                    case "deal":
                        return CommissionScope.deal;
                    default:
                        return CommissionScope.lot;
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, input);
                throw;
            }
        }

        private CommissionTime ParseCommissionTime(string input)
        {
            try
            {
                // Anything other than the four listed spellings falls back to open; for example,
                // "Close" yields open.
                switch (input)
                {
                    case "Open":
                        return CommissionTime.open;
                    case "open":
                        return CommissionTime.open;
                    case "OpenClose":
                        return CommissionTime.openclose;
                    case "openclose":
                        return CommissionTime.openclose;
                    default:
                        return CommissionTime.open;
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, input);
                throw;
            }
        }
    }
}
