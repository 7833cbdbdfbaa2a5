/*
 * Turns the repository index XML into IndicatorRepoRecord objects, keeps a copy of that XML in the
 * system folder, and compiles downloaded indicator source. SaveXmlIndex and LoadXmlIndex both log
 * failures instead of throwing. A load that finds no file returns an empty document, on which
 * ParseIndex yields an empty list. The index file name is fixed, so each save replaces the
 * previous copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Indicator repository handling: the index as XML, kept in the system folder, and the
    /// compilation of a downloaded indicator.
    /// </summary>
    public class IndicatorRepoManager : IIndicatorRepoManager
    {
        private const string IndexFile = "RepositoryIndicatorIndex.xml";
        private readonly ICompilationManager compilationManager;
        private readonly IDirStructure dirStructure;
        private readonly ILogger logger;
        private readonly IUtils utils;

        public IndicatorRepoManager(ICompilationManager compilationManager, IDirStructure dirStructure,
            ILogger logger, IUtils utils)
        {
            if (compilationManager == null)
                throw new ArgumentNullException("compilationManager");
            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");
            if (logger == null)
                throw new ArgumentNullException("logger");
            if (utils == null)
                throw new ArgumentNullException("utils");

            this.compilationManager = compilationManager;
            this.dirStructure = dirStructure;
            this.logger = logger;
            this.utils = utils;
        }

        /// <summary>
        /// Parses the index: one "indicator" element a record, one child element a field.
        /// </summary>
        public List<IndicatorRepoRecord> ParseIndex(XmlDocument doc)
        {
            var indexList = new List<IndicatorRepoRecord>();
            // GetElementsByTagName matches indicator elements at any depth of the document, not
            // only direct children of the root.
            foreach (XmlNode node in doc.GetElementsByTagName("indicator"))
            {
                var record = new IndicatorRepoRecord();
                // Children whose names match no case are skipped, and missing fields keep their
                // defaults. The int.Parse calls are not guarded, so an empty or non-numeric count
                // throws FormatException out of ParseIndex.
                foreach (XmlNode field in node.ChildNodes)
                {
                    string value = field.InnerText;
                    switch (field.Name)
                    {
                        case "title":
                            record.Title = value;
                            break;
                        case "authorName":
                            record.AuthorName = value;
                            break;
                        case "description":
                            // Line breaks and tabs are removed with no space put in their place,
                            // so a line break between two words joins them into one.
                            record.Description = value.Replace("\r", "").Replace("\n", "").Replace("\t", "");
                            break;
                        case "votes":
                            record.Rating = utils.ParseDouble(value);
                            break;
                        case "created":
                            // The value is seconds since the start of 1970, so 86400 adds one day
                            // to that origin. The result has an unspecified DateTime kind.
                            record.Created = new DateTime(1970, 1, 1).AddSeconds(int.Parse(value));
                            break;
                        case "comments":
                            record.Comments = int.Parse(value);
                            break;
                        case "downloads":
                            record.Downloads = int.Parse(value);
                            break;
                        case "views":
                            record.Views = int.Parse(value);
                            break;
                        case "fileUrl":
                            record.FileUrl = value;
                            break;
                        case "fileName":
                            record.FileName = value;
                            break;
                        case "mqhFileUrl":
                            record.MqhFileUrl = value;
                            break;
                    }
                }
                indexList.Add(record);
            }
            return indexList;
        }

        public void SaveXmlIndex(XmlDocument xmlContent)
        {
            try
            {
                // Save fails when the system folder does not exist. The exception is only logged,
                // so the caller cannot tell that the index was not kept.
                xmlContent.Save(Path.Combine(dirStructure.PathSystem, IndexFile));
            }
            catch (Exception exception)
            {
                logger.LogError("Error saving indicator repo index: {0}", exception.Message);
            }
        }

        /// <summary>
        /// An empty document when there is no saved index or it cannot be read.
        /// </summary>
        public XmlDocument LoadXmlIndex()
        {
            string path = Path.Combine(dirStructure.PathSystem, IndexFile);
            var xmlContent = new XmlDocument();
            try
            {
                // A missing file is not an error: the empty document is returned without anything
                // being logged.
                if (File.Exists(path))
                    xmlContent.Load(path);
            }
            catch (Exception exception)
            {
                logger.LogError("Error loading indicator repo index: {0}", exception.Message);
            }
            return xmlContent;
        }

        public IIndicator CompileIndicator(string sourceCode, string name, out string errorMessages)
        {
            // Unlike LoadCustomIndicators, this does not catch exceptions from the compilation
            // manager. Errors come back only through errorMessages, and the result is null when
            // the compiled object is not an IIndicator.
            return compilationManager.CompileSourceCode(sourceCode, name, typeof(Indicator), out errorMessages) as IIndicator;
        }
    }
}
