namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for an OTP to be sent to a cellphone number, confirming that a person has it.
    /// </summary>
    public class ConfirmPersonExistanceCommand
    {
        public ConfirmPersonExistanceCommand(string cellphoneNumber, bool isResend)
        {
            CellphoneNumber = cellphoneNumber;
            IsResend = isResend;
        }

        public string CellphoneNumber { get; private set; }

        public bool IsResend { get; private set; }
    }
}
