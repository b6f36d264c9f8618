// Namespaces the SDK files import that hold nothing they use.
namespace Renvetra.Onyx.Core.Enums { }
namespace Renvetra.Onyx.Core.Requests { }
namespace Renvetra.Onyx.Login.Core.Enums { }
namespace Renvetra.Onyx.Market.Core.RequestItems { }
namespace Renvetra.Onyx.Central.Core.Requests.Central.Admin { }
namespace LansaRen.Onyx.Central.Core { }
