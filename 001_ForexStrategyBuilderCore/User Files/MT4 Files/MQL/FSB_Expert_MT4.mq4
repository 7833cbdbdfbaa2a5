//+------------------------------------------------------------------+
//| Expert advisor template of the strategy export. The export puts  |
//| the strategy's values in place of the markers and numbers below. |
//+------------------------------------------------------------------+
#property version "1.0"
#property strict

static input string StrategyProperties__ = "------------"; // ------ Strategy Properties ------
static input double Entry_Amount = 77701; // Amount for a new position #TRADEUNIT#
static input double Maximum_Amount = 77702; // Maximum position amount #TRADEUNIT#
static input double Adding_Amount = 77703; // Amount to add on addition #TRADEUNIT#
static input double Reducing_Amount = 77704; // Amount to close on reduction #TRADEUNIT#
input int Stop_Loss = 77705; // Stop Loss [point]
input int Take_Profit = 77706; // Take Profit [point]
input int Break_Even = 77707; // Break Even [point]
static input double Martingale_Multiplier = 77708; // Martingale Multiplier
//##INDICATORS_INPUT_PARAMS
static input int Expert_Magic = 20011023; // Magic number

#include <Melvifen.com\ActionTrade4.mqh>
//##IMPORT ActionTrade4.mqh

Strategy *CreateStrategy()
  {
    Strategy *strategy = new Strategy(0, 0); //##STRATEGY_CREATION_CODE##
   return strategy;
  }

/*STRATEGY CODE*/
