using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's frame loop, scenes and singletons are global, as in one Unity player: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bang.Tests
{
    /// <summary>Each test starts on an empty player whose data folder is a new temporary folder.</summary>
    public abstract class GameTest
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "bang-tests-" + Guid.NewGuid());

        protected GameTest()
        {
            Environment.SetEnvironmentVariable(Application.DataPathVariable, DataPath);
            EngineLoop.Reset();
        }
    }
}
