using System;

namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the detail page to change to a page of the type.
    /// </summary>
    public class ChangePageCommand
    {
        public ChangePageCommand(Type typeOfPage)
        {
            TypeOfPage = typeOfPage;
        }

        public Type TypeOfPage { get; private set; }
    }
}
