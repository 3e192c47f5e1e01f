using Xunit;

// The test classes run one after another: under Mono 6.8, two threads that first touch 021's F#-compiled
// module types at the same time can deadlock in the runtime's type initialisation (seen with xunit's
// parallel classes; .NET Framework breaks such cycles).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
