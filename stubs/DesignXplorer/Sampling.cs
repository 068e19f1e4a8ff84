// Stands in for the DesignXplorer host's API assembly: the types of sampling methods.
using Melviren.ComponentSystem;
using Melmedex.DesignXplorer.API.Common;

namespace Melmedex.DesignXplorer.API.Sampling
{
    public interface IServices
    {
        IListCpp ExistingPoints { get; }
        void PublishLogMessage(string message);
    }

    public interface ISamplingMethod : IMethod
    {
        IServices Services { set; }
        IListCpp Samples { get; }
    }
}
