using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // First-commit scripts run through the engine stand-in's loop in this process (one at a time: the engine is static).
    [Collection("engine")]
    public class EngineTests
    {
        [Fact]
        public void TrailShrinksWhenShownSoonAfterAHideAndComesBack()
        {
            Host.Boot(System.AppContext.BaseDirectory, typeof(TrailRendererClear).Assembly, null, new System.IO.StringWriter(), GameRun.NewSaveFolder());
            var go = new GameObject("trail", typeof(TrailRenderer));
            go.GetComponent<TrailRenderer>().time = 1f;
            go.AddComponent<TrailRendererClear>();
            Host.Frames(3);
            go.SetActive(false);
            Host.Frames(3);
            go.SetActive(true);
            Assert.Equal(0.01f, go.GetComponent<TrailRenderer>().time);
            Host.Frames(2);
            Assert.Equal(1f, go.GetComponent<TrailRenderer>().time);
            Assert.Equal(0, Host.ExceptionCount);
        }
    }
}
