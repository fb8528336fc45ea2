namespace iRecycle.APICalls.Common
{
    /// <summary>
    /// The locations API's answer: what was asked for is under "result".
    /// </summary>
    class ResultResponse<T>
    {
        public T result { get; set; }
    }
}
