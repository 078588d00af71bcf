/*
 * Numeric event IDs, sent as numbers in RequestDetails.event_id, with a readable label in each
 * Description attribute.
 */
using System;
using System.ComponentModel;

namespace SVM.API
{
    public enum ActionEvents
    {
        [Description("Create Transaction")]
        CreateTransaction = 1001,
        [Description("Cancel Transaction")]
        CancelTransaction = 1002,
        [Description("Void Transaction")]
        VoidTransaction = 1003,
        [Description("Return Transaction")]
        RefundTransaction = 1004,
        [Description("Open Cash Drawer")]
        OpenCashDrawer = 3001
    }
}
