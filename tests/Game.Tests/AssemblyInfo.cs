// The engine, the LINE stand-in and the loop are shared static state: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
