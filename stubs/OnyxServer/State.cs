// Part of the stand-in for the game's servers: the state file (StateFile, --state-file), read at the start
// and written after each request that changed the state, so players, boards and vouchers outlive a restart.
using System;
using System.IO;
using Newtonsoft.Json;

namespace OnyxStandIn
{
    public sealed partial class OnyxServer
    {
        // The state as last read or written.
        private string _savedState;

        private void LoadState()
        {
            if (string.IsNullOrEmpty(Settings.StateFile) || !File.Exists(Settings.StateFile)) return;
            _savedState = File.ReadAllText(Settings.StateFile);
            JsonConvert.PopulateObject(_savedState, this);
            Console.WriteLine("State read from " + Settings.StateFile);
        }

        private void SaveState()
        {
            if (string.IsNullOrEmpty(Settings.StateFile)) return;
            string state = JsonConvert.SerializeObject(this);
            if (state == _savedState) return;
            File.WriteAllText(Settings.StateFile, state);
            _savedState = state;
        }
    }
}
