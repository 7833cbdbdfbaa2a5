// Stand-in for the maker's MQL trading library of the expert advisor for MetaTrader 4, which no
// registry serves and which runs only in MetaTrader: it holds no trading code.
// The export pastes this file into the expert advisor at its "//##IMPORT ActionTrade4.mqh"
// line, from the "Import Start" line on.
//## Import Start
// The trading code of the expert advisor goes here.
