using Xunit;

// Tests share the process's current folder (the user folders hang off it) and Windows Forms state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
