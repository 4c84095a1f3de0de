namespace TerminalServeice
{
    /// <summary>
    /// The terminal service's answers to AddInstallationWithTerminalID (its errCode).
    /// </summary>
    public class TerminalServeice
    {
        public enum AddInstallationErrors
        {
            aieNoSuchLicense = 1,
            aieInstExists = 2,
            aieNoTerminalID = 3,
            aieMaxInstExceeded = 4,
            aieNoSuchTerminal = 5
        }
    }
}
