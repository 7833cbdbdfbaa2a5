/*
 * Symbols page presenter that gets its view and page DTO through SetView. It then handles data
 * source and symbol selection, new-symbol validation, adding, deleting, property edits and
 * reordering. Each of these is keyed by data source name and symbol.
 */
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ISymbolsPagePresenter
    {
        void SetView(ISymbolsPage symbolsPage, object pageDto);
        void View_Closing();

        void SelectedDataSourceChanged(string dataSourceName);
        void SelectedSymbolChanged(string dataSourceName, string symbol);

        bool ValidateNewSymbolParameters(string symbol, InstrumentType type);

        void AddSymbol(string dataSourceName, string symbol, InstrumentType type);
        void DeleteSymbol(string dataSourceName, string symbol);
        void InstrumentPropertiesChanged(string dataSourceName, string symbol);

        void ReorderSymbols(string dataSourceName, string[] symbols);
    }
}
