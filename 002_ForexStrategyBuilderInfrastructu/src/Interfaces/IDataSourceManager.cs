using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IDataSourceManager
    {
        string[] DataSourceNames { get; }

        string LastUsedDataSourceName { get; set; }

        string LastUsedSymbol { get; set; }

        DataPeriod LastUsedPeriod { get; set; }

        IDataSource GetDataSource(string dataSourceName);
        bool IsValidNewDataSourceName(string dataSourceName);
        /// <summary>
        /// Default values are compiled into each call site. Changing "EURUSD" or the description
        /// default here reaches a caller only when that caller is recompiled.
        /// </summary>
        void AddDataSource(string dataSourceName, string dataDirectory, string symbol = "EURUSD", string description = "");
        void SaveAsDataSource(string sourceDataSourceName, string dataSourceName, string directory);
        void CreateDirIfDoesNotExist(string newDirName);
        /// <summary>
        /// Same call-site rule for the symbol default and the M30 period default.
        /// </summary>
        void ChangeDataSource(string dataSourceName, IDataSource dataSource, string symbol = "",
            DataPeriod period = DataPeriod.M30);
        void ReorderDataSources(string[] dataSourceNames);
        /// <summary>
        /// CanDeleteDataSource and CanDeleteSymbol are separate queries from the Delete... calls.
        /// Callers ask first, then delete.
        /// </summary>
        bool CanDeleteDataSource(string dataSourceName);
        void DeleteDataSource(string dataSourceName);
        void LoadDataSources();
        void SaveDataSources();
        string GetFullDataDirPath(string dataSourceName);
        string[] GetSymbols(string dataSourceName);
        bool IsSymbol(string dataSourceName, string symbol);
        InstrumentProperties GetSymbol(string dataSourceName, string symbol);
        void AddSymbol(string dataSourceName, string symbol);
        /// <summary>
        /// Symbols can be added by name alone or from an ExchangeInfo record.
        /// </summary>
        void AddSymbol(string dataSourceName, ExchangeInfo exchangeInfo);
        void ChangeSymbol(string dataSourceName, string symbol, InstrumentProperties properties);
        /// <summary>
        /// The Validate... methods all return a string rather than a bool, so callers inspect the
        /// returned text.
        /// </summary>
        string ValidateSymbolName(string symbol);
        bool CanDeleteSymbol(string dataSourceName, string symbol);
        void DeleteSymbol(string dataSourceName, string symbol);
        void ReorderSymbols(string dataSourceName, string[] symbols);
        DataParams GetDataParams(DataId dataId);
        string ValidateSymbolComment(string comment);
        string ValidateSymbolDigits(string symbol, int digits);
        string ValidateSymbolBasePrice(string symbol, string basePrice);
        string ValidateSymbolCommission(CommissionType commissionType, CommissionScope commissionScope);
        string ValidateBaseFileName(string baseFileName);
        string ValidateIfSymbolExists(string dataSourceName, string symbol);

        event EventHandler<DataSourceChangedEventArgs> SymbolsListChanged;
        event EventHandler<DataSourceChangedEventArgs> DataSourceChanged;
        event EventHandler<EventArgs> DataSourcesListChanged;
    }
}
