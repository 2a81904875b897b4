using Xunit;

// The expression engine's caches, Xamarin.Forms' Application.Current and the service locator are
// process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
