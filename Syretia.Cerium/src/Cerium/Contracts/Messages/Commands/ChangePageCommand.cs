using System;

namespace Syretia.Cerium.Contracts.Messages.Commands
{
    /// <summary>
    /// Shows the page of the given type in the master view.
    /// </summary>
    public class ChangePageCommand
    {
        public ChangePageCommand(Type typeOfPage)
        {
            TypeOfPage = typeOfPage;
        }

        public Type TypeOfPage { get; }
    }
}
