namespace GarmeFen.Resources.Query.Deployment
{
    /// <summary>Total success or failure for deploying a set of resources to cube.</summary>
    public class DeployResult
    {
        /// <summary>
        /// The parameterless constructor is private so every result carries an explicit status.
        /// </summary>
        private DeployResult() { }

        /// <summary>Initializes a new instance of the <see cref="DeployResult"/> class.</summary>
        /// <param name="status">The status.</param>
        public DeployResult(DeployToCubeStatus status) : this() { Status = status; }

        /// <summary>Initializes a new instance of the <see cref="DeployResult"/> class.</summary>
        /// <param name="status">The status.</param>
        /// <param name="exceptionMessage">The exception message.</param>
        public DeployResult(DeployToCubeStatus status, string exceptionMessage) : this(status)
        {
            // Set after the status constructor runs, so a result with a message always has its
            // status too.
            ExceptionMessage = exceptionMessage;
        }

        /// <summary>The overall success or failure of deploying a set of resources.</summary>
        public DeployToCubeStatus Status { get; private set; }

        /// <summary>The exception message, if any, from calculation validation failure or command execution failure.</summary>
        public string ExceptionMessage { get; private set; }

        /// <summary>Indicates a successful deployment of resources.</summary>
        public static DeployResult Success => new DeployResult(DeployToCubeStatus.Success);
    }
}
