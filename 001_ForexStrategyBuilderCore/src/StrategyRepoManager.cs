/*
 * Reads and writes the local index of repository strategies, a single XML file in the system
 * folder. ParseIndex turns each strategy element of an index document into a record, converting
 * numbers, periods and Unix timestamps and stripping line breaks and tabs from descriptions.
 * SaveXmlIndex and LoadXmlIndex store and read that document, logging file errors instead of
 * throwing, so a missing or unreadable index loads as an empty document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Strategy repository handling.
    /// </summary>
    public class StrategyRepoManager : IStrategyRepoManager
    {
        #region Fields

        /// <summary>
        /// The index file name is combined with the system path on every save and load.
        /// </summary>
        private const string IndexFile = "RepositoryStrategyIndex.xml";
        private readonly IDirStructure dirStructure;
        private readonly ILogger logger;
        private readonly IUtils utils;

        #endregion Fields


        #region Constructor

        ///<summary>
        /// Constructor
        ///</summary>
        public StrategyRepoManager(IDirStructure dirStructure, ILogger logger, IUtils utils)
        {
            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");

            if (logger == null)
                throw new ArgumentNullException("logger");

            if (utils == null)
                throw new ArgumentNullException("utils");

            this.dirStructure = dirStructure;
            this.logger = logger;
            this.utils = utils;
        }

        #endregion Constructor


        #region IStrategyRepoManager

        /// <summary>
        /// Parses an XML with indexes of strategy files.
        /// </summary>
        /// <param name="xmlContent">The index XML.</param>
        /// <returns>A list of indexes.</returns>
        public List<StrategyRepoRecord> ParseIndex(XmlDocument xmlContent)
        {
            var indexList = new List<StrategyRepoRecord>();
            // Strategy elements are found anywhere in the document, not only under the root.
            XmlNodeList records = xmlContent.GetElementsByTagName("strategy");

            for (int position = 0; position < records.Count; position++)
            {
                XmlNodeList recordNodes = records[position].ChildNodes;
                // A new record is created per element; fields whose child node is absent keep
                // their defaults, and a repeated child name overwrites the earlier value.
                StrategyRepoRecord record = new StrategyRepoRecord();

                // Every child of the record is read and matched against the names below.
                for (int i = 0; i < recordNodes.Count; i++)
                {
                    var nodeName = recordNodes[i].Name;
                    var nodeValue = recordNodes[i].InnerText;

                    switch (nodeName)
                    {
                        case "id":
                            // The numeric fields use int.Parse, so a non-numeric value throws and
                            // stops the whole parse, as nothing here catches it.
                            record.Id = int.Parse(nodeValue);
                            break;
                        case "authorId":
                            record.AuthorId = int.Parse(nodeValue);
                            break;
                        case "authorName":
                            record.AuthorName = nodeValue;
                            break;
                        case "sha1":
                            record.Sha1 = nodeValue;
                            break;
                        case "symbol":
                            record.Symbol = nodeValue;
                            break;
                        case "period":
                            // The period number is cast directly to DataPeriod without checking
                            // that it names a defined member.
                            record.Period = (DataPeriod) int.Parse(nodeValue);
                            break;
                        case "description":
                            record.Description = FilterString(nodeValue);
                            break;
                        case "votes":
                            // The votes node is stored as the rating, parsed through the utils
                            // helper rather than double.Parse.
                            record.Rating = utils.ParseDouble(nodeValue);
                            break;
                        case "slug":
                            record.Slug = nodeValue;
                            break;
                        case "updated":
                            // Timestamps are whole seconds since 1970, parsed as int before
                            // conversion.
                            record.Updated = UnixTimeStampToDateTime(int.Parse(nodeValue));
                            break;
                        case "created":
                            record.Created = UnixTimeStampToDateTime(int.Parse(nodeValue));
                            break;
                        case "comments":
                            record.Comments = int.Parse(nodeValue);
                            break;
                        case "downloads":
                            record.Downloads = int.Parse(nodeValue);
                            break;
                        case "views":
                            record.Views = int.Parse(nodeValue);
                            break;
                        case "title":
                            record.Title = nodeValue;
                            break;
                        case "fileUrl":
                            record.FileUrl = nodeValue;
                            break;
                    }
                }
                // Every strategy element yields a record, even one with no recognized children.
                indexList.Add(record);
            }
            return indexList;
        }

        /// <summary>
        /// Saves the index file.
        /// </summary>
        /// <param name="xmlContent">The XML to save.</param>
        public void SaveXmlIndex(XmlDocument xmlContent)
        {
            string path = Path.Combine(dirStructure.PathSystem, IndexFile);

            try
            {
                xmlContent.Save(path);
            }
            catch (Exception exception)
            {
                // Save errors are only logged, so the caller cannot tell whether the file was
                // written.
                logger.LogError("Error saving strategy repo index: {0}", exception.Message);
            }
        }

        /// <summary>
        /// Loads the index XML file.
        /// </summary>
        public XmlDocument LoadXmlIndex()
        {
            var path = Path.Combine(dirStructure.PathSystem, IndexFile);
            var xmlContent = new XmlDocument();

            try
            {
                // When the file does not exist, the new empty XmlDocument is returned without a
                // root element.
                if (File.Exists(path))
                    xmlContent.Load(path);
            }
            catch (Exception exception)
            {
                logger.LogError("Error loading strategy repo index: {0}", exception.Message);
            }

            return xmlContent;
        }

        #endregion IStrategyRepoManager


        #region Helpers

        /// <summary>
        /// Filters the string from every unnecessary characters.
        /// </summary>
        /// <param name="value">The string that should be filtered.</param>
        /// <returns>Returns a string without unexceptable characters.</returns>
        private string FilterString(string value)
        {
            // Only newline, carriage return and tab are dropped; e.g. "a\r\nb\tc" becomes "abc".
            var sb = new System.Text.StringBuilder(value.Length);

            foreach (char c in value)
            {
                switch (c)
                {
                    case '\n':
                        continue;
                    case '\r':
                        continue;
                    case '\t':
                        continue;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converts a seconds to a date and time.
        /// </summary>
        /// <param name="seconds">Seconds to be converted.</param>
        /// <returns>Returns the converted value in DateTime.</returns>
        private DateTime UnixTimeStampToDateTime(double seconds)
        {
            // The epoch is built without a DateTimeKind, so the result is Unspecified; e.g. 86400
            // seconds gives 2 January 1970 at midnight.
            var dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            dtDateTime = dtDateTime.AddSeconds(seconds);
            return dtDateTime;
        }

        #endregion Helpers
    }
}
