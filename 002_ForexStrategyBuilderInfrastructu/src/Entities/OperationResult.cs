namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// The result of an operation that can fail: Success tells which, Result holds the value and
    /// ErrorMessage the reason of a failure.
    /// </summary>
    public class OperationResult<T>
    {
        /// <summary> An empty, unsuccessful result </summary>
        public OperationResult()
        {
        }

        /// <summary> A successful result </summary>
        public OperationResult(T result)
        {
            Result = result;
            Success = true;
        }

        /// <summary> A failed result with its error message </summary>
        public OperationResult(T result, string errorMessage)
        {
            Result = result;
            ErrorMessage = errorMessage;
            Success = false;
        }

        /// <summary> Whether the operation succeeded </summary>
        public bool Success { get; set; }

        /// <summary> The value </summary>
        public T Result { get; private set; }

        /// <summary> The reason of a failure </summary>
        public string ErrorMessage { get; private set; }
    }
}
