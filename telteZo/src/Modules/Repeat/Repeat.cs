/*
 * Replays the most recently executed command. The constructor subscribes to the static
 * Module.Executed event to record commands, and RepeatCommand finds the recorded command's Class
 * in Globals.AllModules and runs it again with a null sender.
 */
using System;
using telteZo.Core;

namespace telteZo.Modules.Repeat
{
    public class Repeat : Module
    {
        private Command lastCommand;
        
        public Repeat()
        {
            Module.Executed += new EventHandler<Command>(Module_Executed);
        }

        public override void Execute(string id, object sender, string tag)
        {
            switch (id)
            {
                case "RepeatCommand":
                    RepeatCommand();
                    break;
            }
        }

        private void RepeatCommand()
        {
            if (lastCommand == null)
                return;

            Module module;
            if (Globals.AllModules.TryGetValue(lastCommand.Class, out module))
            {
                module.ExecuteAll(lastCommand.Id, null, lastCommand.Tag);
            }
        }

        private void Module_Executed(object sender, Command command)
        {
            // Skipping its own ClassId stops the repeat action from being recorded, so it never
            // replays itself.
            if (command.ClassId != "Repeat.RepeatCommand")
                lastCommand = command;
        }
    }
}
