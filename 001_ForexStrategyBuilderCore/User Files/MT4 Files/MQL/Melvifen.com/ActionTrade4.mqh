// The export pastes this file into the expert advisor at its "//##IMPORT ActionTrade4.mqh"
// line, from the "Import Start" line on.
//## Import Start
// The trading code of the expert advisor goes here.
