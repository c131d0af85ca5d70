// Page tests share GameService.Current with the main window: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
