// The business layer names these data-controls namespaces in using directives only; no type of
// them is used by this version, so each is declared empty.
namespace BrironexDataControls.Controls { }
namespace BrironexDataControls.TextBox { }
namespace BrironexDataControls.ListSet { }
namespace BrironexDataControls.WinControls { }
namespace BrironexDataControls.BaseClasses { }
namespace BrironexDataControls.DataSets.dsInvoiceTableAdapters { }
namespace BrironexDataControls.DataSets.dsSetTableAdapters { }
