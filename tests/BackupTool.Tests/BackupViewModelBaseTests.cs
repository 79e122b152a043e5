/*
 * Checks that the view-model base raises PropertyChanged only for names that match a property of
 * the object. A nested subclass exposes OnPropertyChanged so the test can call it, and records
 * every name that reaches a subscriber.
 */
using System.Collections.Generic;
using BackupTool.ViewModel;
using Xunit;

namespace BackupTool.Tests
{
    public class BackupViewModelBaseTests
    {
        class Probe : BackupViewModelBase
        {
            public string Name { get; set; }

            public void Raise(string propertyName)
            {
                OnPropertyChanged(propertyName);
            }
        }

        [Fact]
        public void RaisesPropertyChangedOnlyForAPropertyTheObjectHas()
        {
            var probe = new Probe();
            var raised = new List<string>();
            probe.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            probe.Raise("Name");
            // Probe has no property called Missing, so the expected list holds Name alone.
            probe.Raise("Missing");

            Assert.Equal(new[] { "Name" }, raised);
        }
    }
}
