using System;

namespace Syretia.Cerium.Common
{
    /// <summary>
    /// An entry of the master view's menu: a screen to show, or an action to run.
    /// </summary>
    public class MasterPageMenuItem
    {
        public TypeOfMenuItem TypeOfMenuItem { get; set; }

        public Type NewPageToDisplayType { get; set; }

        public Action ActionToExecute { get; set; }

        public bool ActionIsBusy { get; set; }
    }
}
