namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> The result of a validation </summary>
    public class ValidationResponce
    {
        /// <summary> Whether the value is valid </summary>
        public bool IsValid { get; set; }
        /// <summary> The error message when it is not valid </summary>
        public string ErrorMessage { get; set; }
    }
}
