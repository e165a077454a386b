// The game keeps static state (GameConstantLocal, PlayerPrefs, the engine's scene): one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
