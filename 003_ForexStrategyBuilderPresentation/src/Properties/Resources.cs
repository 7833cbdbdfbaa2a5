namespace ForexStrategyBuilder.Presentation.Properties {
    using ForexStrategyBuilder.Infrastructure;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal sealed class Resources {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources() {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                try {
                    if (resourceMan == null) {
                        resourceMan = new ResourceManager("ForexStrategyBuilder.Presentation.Properties.Resources", typeof(Resources).Assembly);
                    }
                    return resourceMan;
                } catch (Exception exception) {
                    ExceptionManager.Publish(exception);
                    throw;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                try {
                    return resourceCulture;
                } catch (Exception exception) {
                    ExceptionManager.Publish(exception);
                    throw;
                }
            }
            set {
                try {
                    resourceCulture = value;
                } catch (Exception exception) {
                    ExceptionManager.Publish(exception, value);
                    throw;
                }
            }
        }

        internal static Bitmap action_cancel {
            get { try { return (Bitmap)ResourceManager.GetObject("action_cancel", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap add_document {
            get { try { return (Bitmap)ResourceManager.GetObject("add_document", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap annotations_help {
            get { try { return (Bitmap)ResourceManager.GetObject("annotations_help", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap arrow_open {
            get { try { return (Bitmap)ResourceManager.GetObject("arrow_open", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap arrow_run {
            get { try { return (Bitmap)ResourceManager.GetObject("arrow_run", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap arrow_sync {
            get { try { return (Bitmap)ResourceManager.GetObject("arrow_sync", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap arrow_up {
            get { try { return (Bitmap)ResourceManager.GetObject("arrow_up", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap bb_code {
            get { try { return (Bitmap)ResourceManager.GetObject("bb_code", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap book {
            get { try { return (Bitmap)ResourceManager.GetObject("book", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap brief_case {
            get { try { return (Bitmap)ResourceManager.GetObject("brief_case", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap builder {
            get { try { return (Bitmap)ResourceManager.GetObject("builder", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap calendar {
            get { try { return (Bitmap)ResourceManager.GetObject("calendar", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_accumulated {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_accumulated", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_ambiguous_bars {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_ambiguous_bars", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_auto_scroll {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_auto_scroll", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_balance_equity {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_balance_equity", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_cross {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_cross", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_dinfo_down {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_dinfo_down", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_dinfo_up {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_dinfo_up", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_distribution {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_distribution", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_dyninfo {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_dyninfo", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_entry_points {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_entry_points", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_grid {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_grid", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_indicators {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_indicators", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_lots {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_lots", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_pos_price {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_pos_price", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_pos_price1 {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_pos_price1", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_protection {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_protection", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_refresh {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_refresh", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_shift {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_shift", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_true_charts {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_true_charts", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_volume {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_volume", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_y_middle {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_y_middle", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_zoom_in {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_zoom_in", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chart_zoom_out {
            get { try { return (Bitmap)ResourceManager.GetObject("chart_zoom_out", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap chat_icon {
            get { try { return (Bitmap)ResourceManager.GetObject("chat_icon", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap clone {
            get { try { return (Bitmap)ResourceManager.GetObject("clone", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap close_all {
            get { try { return (Bitmap)ResourceManager.GetObject("close_all", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap close_blue {
            get { try { return (Bitmap)ResourceManager.GetObject("close_blue", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap close_button_blue {
            get { try { return (Bitmap)ResourceManager.GetObject("close_button_blue", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap close_others {
            get { try { return (Bitmap)ResourceManager.GetObject("close_others", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap close_red {
            get { try { return (Bitmap)ResourceManager.GetObject("close_red", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap close_white {
            get { try { return (Bitmap)ResourceManager.GetObject("close_white", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap connection_0 {
            get { try { return (Bitmap)ResourceManager.GetObject("connection_0", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap connection_1 {
            get { try { return (Bitmap)ResourceManager.GetObject("connection_1", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap connection_2 {
            get { try { return (Bitmap)ResourceManager.GetObject("connection_2", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap connection_3 {
            get { try { return (Bitmap)ResourceManager.GetObject("connection_3", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap connection_4 {
            get { try { return (Bitmap)ResourceManager.GetObject("connection_4", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap copy {
            get { try { return (Bitmap)ResourceManager.GetObject("copy", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap cut {
            get { try { return (Bitmap)ResourceManager.GetObject("cut", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap data_directory {
            get { try { return (Bitmap)ResourceManager.GetObject("data_directory", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap data_table {
            get { try { return (Bitmap)ResourceManager.GetObject("data_table", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap document {
            get { try { return (Bitmap)ResourceManager.GetObject("document", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap download_data {
            get { try { return (Bitmap)ResourceManager.GetObject("download_data", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap drop_arrow_empty {
            get { try { return (Bitmap)ResourceManager.GetObject("drop_arrow_empty", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap drop_arrow_full {
            get { try { return (Bitmap)ResourceManager.GetObject("drop_arrow_full", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap excel {
            get { try { return (Bitmap)ResourceManager.GetObject("excel", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap exit {
            get { try { return (Bitmap)ResourceManager.GetObject("exit", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap expert4 {
            get { try { return (Bitmap)ResourceManager.GetObject("expert4", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap export_data {
            get { try { return (Bitmap)ResourceManager.GetObject("export_data", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap folder_black {
            get { try { return (Bitmap)ResourceManager.GetObject("folder_black", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap folder_open {
            get { try { return (Bitmap)ResourceManager.GetObject("folder_open", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap folder_plain {
            get { try { return (Bitmap)ResourceManager.GetObject("folder_plain", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap forum_icon {
            get { try { return (Bitmap)ResourceManager.GetObject("forum_icon", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap gear {
            get { try { return (Bitmap)ResourceManager.GetObject("gear", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap goto_next {
            get { try { return (Bitmap)ResourceManager.GetObject("goto_next", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap goto_next_red {
            get { try { return (Bitmap)ResourceManager.GetObject("goto_next_red", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap goto_prev {
            get { try { return (Bitmap)ResourceManager.GetObject("goto_prev", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap goto_prev_red {
            get { try { return (Bitmap)ResourceManager.GetObject("goto_prev_red", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap home_black {
            get { try { return (Bitmap)ResourceManager.GetObject("home_black", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Icon Icon {
            get { try { return (Icon)ResourceManager.GetObject("Icon", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Icon Icon_TCE {
            get { try { return (Icon)ResourceManager.GetObject("Icon_TCE", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap indicator {
            get { try { return (Bitmap)ResourceManager.GetObject("indicator", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap information {
            get { try { return (Bitmap)ResourceManager.GetObject("information", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap internet {
            get { try { return (Bitmap)ResourceManager.GetObject("internet", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap jforex {
            get { try { return (Bitmap)ResourceManager.GetObject("jforex", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_bar_close {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_bar_close", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_bar_open {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_bar_open", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_blocked {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_blocked", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_connected {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_connected", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_currency {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_currency", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_error {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_error", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_import {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_import", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_information {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_information", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_start_trading {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_start_trading", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_stop_trading {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_stop_trading", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_system {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_system", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_tick {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_tick", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap journal_warning {
            get { try { return (Bitmap)ResourceManager.GetObject("journal_warning", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap kpi {
            get { try { return (Bitmap)ResourceManager.GetObject("kpi", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap left_triangle {
            get { try { return (Bitmap)ResourceManager.GetObject("left_triangle", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap library {
            get { try { return (Bitmap)ResourceManager.GetObject("library", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap link {
            get { try { return (Bitmap)ResourceManager.GetObject("link", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap list {
            get { try { return (Bitmap)ResourceManager.GetObject("list", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap lock_closed {
            get { try { return (Bitmap)ResourceManager.GetObject("lock_closed", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap lock_open {
            get { try { return (Bitmap)ResourceManager.GetObject("lock_open", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap Logo {
            get { try { return (Bitmap)ResourceManager.GetObject("Logo", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap Logo_TCE {
            get { try { return (Bitmap)ResourceManager.GetObject("Logo_TCE", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap manifest {
            get { try { return (Bitmap)ResourceManager.GetObject("manifest", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap merge_dn {
            get { try { return (Bitmap)ResourceManager.GetObject("merge_dn", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap merge_up {
            get { try { return (Bitmap)ResourceManager.GetObject("merge_up", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap metatrader4 {
            get { try { return (Bitmap)ResourceManager.GetObject("metatrader4", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap money {
            get { try { return (Bitmap)ResourceManager.GetObject("money", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap mtLogoMini {
            get { try { return (Bitmap)ResourceManager.GetObject("mtLogoMini", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap not_trading {
            get { try { return (Bitmap)ResourceManager.GetObject("not_trading", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap notebook {
            get { try { return (Bitmap)ResourceManager.GetObject("notebook", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap open {
            get { try { return (Bitmap)ResourceManager.GetObject("open", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap open_from_template {
            get { try { return (Bitmap)ResourceManager.GetObject("open_from_template", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap optimizer_select_all {
            get { try { return (Bitmap)ResourceManager.GetObject("optimizer_select_all", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap optimizer_select_none {
            get { try { return (Bitmap)ResourceManager.GetObject("optimizer_select_none", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap optimizer_select_random {
            get { try { return (Bitmap)ResourceManager.GetObject("optimizer_select_random", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap ord_buy {
            get { try { return (Bitmap)ResourceManager.GetObject("ord_buy", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap ord_buy_cancel {
            get { try { return (Bitmap)ResourceManager.GetObject("ord_buy_cancel", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap ord_close {
            get { try { return (Bitmap)ResourceManager.GetObject("ord_close", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap ord_sell {
            get { try { return (Bitmap)ResourceManager.GetObject("ord_sell", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap ord_sell_cancel {
            get { try { return (Bitmap)ResourceManager.GetObject("ord_sell_cancel", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap order_modify {
            get { try { return (Bitmap)ResourceManager.GetObject("order_modify", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap paste {
            get { try { return (Bitmap)ResourceManager.GetObject("paste", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap plus {
            get { try { return (Bitmap)ResourceManager.GetObject("plus", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pointer {
            get { try { return (Bitmap)ResourceManager.GetObject("pointer", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_add_long {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_add_long", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_add_short {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_add_short", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_buy {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_buy", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_close {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_close", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_reduce_long {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_reduce_long", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_reduce_short {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_reduce_short", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_revers_long {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_revers_long", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_revers_short {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_revers_short", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_sell {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_sell", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_square {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_square", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_transfer_long {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_transfer_long", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap pos_transfer_short {
            get { try { return (Bitmap)ResourceManager.GetObject("pos_transfer_short", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap print {
            get { try { return (Bitmap)ResourceManager.GetObject("print", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap print_preview {
            get { try { return (Bitmap)ResourceManager.GetObject("print_preview", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap print_setup {
            get { try { return (Bitmap)ResourceManager.GetObject("print_setup", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap prompt {
            get { try { return (Bitmap)ResourceManager.GetObject("prompt", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap properties {
            get { try { return (Bitmap)ResourceManager.GetObject("properties", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap recalculate {
            get { try { return (Bitmap)ResourceManager.GetObject("recalculate", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap redo {
            get { try { return (Bitmap)ResourceManager.GetObject("redo", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap refresh {
            get { try { return (Bitmap)ResourceManager.GetObject("refresh", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap refresh_black {
            get { try { return (Bitmap)ResourceManager.GetObject("refresh_black", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap reload {
            get { try { return (Bitmap)ResourceManager.GetObject("reload", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap repo_add {
            get { try { return (Bitmap)ResourceManager.GetObject("repo_add", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap save {
            get { try { return (Bitmap)ResourceManager.GetObject("save", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap save_all {
            get { try { return (Bitmap)ResourceManager.GetObject("save_all", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap save_as {
            get { try { return (Bitmap)ResourceManager.GetObject("save_as", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap save_as_template {
            get { try { return (Bitmap)ResourceManager.GetObject("save_as_template", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap script {
            get { try { return (Bitmap)ResourceManager.GetObject("script", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap search {
            get { try { return (Bitmap)ResourceManager.GetObject("search", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap server {
            get { try { return (Bitmap)ResourceManager.GetObject("server", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap shield_green {
            get { try { return (Bitmap)ResourceManager.GetObject("shield_green", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap shield_yelow {
            get { try { return (Bitmap)ResourceManager.GetObject("shield_yelow", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap source {
            get { try { return (Bitmap)ResourceManager.GetObject("source", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap spinner {
            get { try { return (Bitmap)ResourceManager.GetObject("spinner", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap status_error {
            get { try { return (Bitmap)ResourceManager.GetObject("status_error", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap status_information {
            get { try { return (Bitmap)ResourceManager.GetObject("status_information", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap status_warning {
            get { try { return (Bitmap)ResourceManager.GetObject("status_warning", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap stop {
            get { try { return (Bitmap)ResourceManager.GetObject("stop", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap strategy_description {
            get { try { return (Bitmap)ResourceManager.GetObject("strategy_description", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap strategy_new {
            get { try { return (Bitmap)ResourceManager.GetObject("strategy_new", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap strategy_zoom_in {
            get { try { return (Bitmap)ResourceManager.GetObject("strategy_zoom_in", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap strategy_zoom_out {
            get { try { return (Bitmap)ResourceManager.GetObject("strategy_zoom_out", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static UnmanagedMemoryStream SuccessSound {
            get { try { return ResourceManager.GetStream("SuccessSound", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap trader {
            get { try { return (Bitmap)ResourceManager.GetObject("trader", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap trading {
            get { try { return (Bitmap)ResourceManager.GetObject("trading", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap undo {
            get { try { return (Bitmap)ResourceManager.GetObject("undo", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap user {
            get { try { return (Bitmap)ResourceManager.GetObject("user", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap warning {
            get { try { return (Bitmap)ResourceManager.GetObject("warning", resourceCulture); } catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap warning_message_error {
            get { try { return (Bitmap)ResourceManager.GetObject("warning_message_error", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
        internal static Bitmap warning_message_info {
            get { try { return (Bitmap)ResourceManager.GetObject("warning_message_info", resourceCulture);} catch(Exception exception) { ExceptionManager.Publish(exception); throw; } }
        }
    }
}
