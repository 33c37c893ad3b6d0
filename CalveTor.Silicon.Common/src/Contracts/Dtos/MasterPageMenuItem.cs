using System;
using CalveTor.Silicon.Common.Common;

namespace CalveTor.Silicon.Common.Contracts.Dtos
{
    /// <summary>
    /// An item of the menu: it opens a page of a type, or runs an action.
    /// </summary>
    public class MasterPageMenuItem
    {
        public string Title { get; set; }

        public TypeOfMenuItem TypeOfMenuItem { get; set; }

        public Type NewPageToDisplayType { get; set; }

        public Action ActionToExecute { get; set; }

        public string IconSource { get; set; }
    }
}
