/*
 * Declares management of named data sources and the symbols inside each. Sources are added,
 * copied, reordered and deleted by name, and are loaded and saved as a set. Each source holds
 * symbols described by InstrumentProperties, and most symbol members take a dataSourceName and a
 * symbol together. CanDeleteDataSource and CanDeleteSymbol stand beside their matching Delete
 * calls. The three events report changes to a source's symbols, to one source and to the list of
 * sources.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IDataSourceManager
    {
        string[] DataSourceNames { get; }

        /// <summary>
        /// The three LastUsed properties have setters, so a caller can record a data source, symbol
        /// and period selection and read it back later.
        /// </summary>
        string LastUsedDataSourceName { get; set; }

        string LastUsedSymbol { get; set; }

        DataPeriod LastUsedPeriod { get; set; }

        IDataSource GetDataSource(string dataSourceName);
        bool IsValidNewDataSourceName(string dataSourceName);
        void AddDataSource(string dataSourceName, string dataDirectory);
        void SaveAsDataSource(string sourceDataSourceName, string dataSourceName, string directory);
        void CreateDirIfDoesNotExist(string newDirName);
        void ChangeDataSource(string dataSourceName, IDataSource dataSource);
        void ReorderDataSources(string[] dataSourceNames);
        bool CanDeleteDataSource(string dataSourceName);
        void DeleteDataSource(string dataSourceName);
        void LoadDataSources();
        void SaveDataSources();
        string GetFullDataDirPath(string dataSourceName);
        string[] GetSymbols(string dataSourceName);
        bool IsSymbol(string dataSourceName, string symbol);
        InstrumentProperties GetSymbol(string dataSourceName, string symbol);
        void AddSymbol(string dataSourceName, string symbol, InstrumentType type);
        void ChangeSymbol(string dataSourceName, string symbol, InstrumentProperties properties);
        /// <summary>
        /// The Validate members return a string rather than a bool, so a result can carry message
        /// text back to the caller.
        /// </summary>
        string ValidateSymbolName(string symbol, InstrumentType type);
        bool CanDeleteSymbol(string dataSourceName, string symbol);
        void DeleteSymbol(string dataSourceName, string symbol);
        void ReorderSymbols(string dataSourceName, string[] symbols);
        DataParams GetDataParams(DataId dataId);
        string ValidateSymbolComment(string comment);
        string ValidateSymbolDigits(InstrumentType instrType, string symbol, int digits);
        string ValidateSymbolBasePrice(InstrumentType instrType, string symbol, string basePrice);
        string ValidateSymbolCommission(CommissionType commissionType, CommissionScope commissionScope);
        string ValidateBaseFileName(string baseFileName);
        string ValidateIfSymbolExists(string dataSourceName, string symbol);
        /// <summary>
        /// GetAccountExchangeRate returns an AerInfo for a source, symbol and account currency;
        /// SetAccountExchangeRate and ValidateAccountExchangeRate take the same three keys plus a
        /// rate.
        /// </summary>
        AerInfo GetAccountExchangeRate(string dataSourceName, string symbol, string accountCurrency);
        void SetAccountExchangeRate(string dataSourceName, string symbol, string accountCurrency, double rate);
        string ValidateAccountExchangeRate(string dataSourceName, string symbol, string accountCurrency, double rate);

        event EventHandler<DataSourceChangedEventArgs> SymbolsListChanged;
        event EventHandler<DataSourceChangedEventArgs> DataSourceChanged;
        event EventHandler<EventArgs> DataSourcesListChanged;
    }
}
