// Stand-in for the presentation composer host (Kernel.UndoRedo): undoable commands that nest
// (inner ones join the outermost), file and folder changes recorded for undo. Only what add-ins call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Kernel.UndoRedo
{
    public static class UndoRedoManager
    {
        class Change
        {
            public Action Undo, Redo;
        }

        class Command : IDisposable
        {
            public string Caption;
            public bool Visible, Finished;
            public List<Change> Changes = new List<Change>();

            public void Dispose()
            {
                if (Finished)
                    return;
                // not finished: cancel what it did
                Finished = true;
                open.Remove(this);
                for (int i = Changes.Count - 1; i >= 0; i--)
                    Changes[i].Undo();
            }
        }

        static readonly List<Command> open = new List<Command>();
        static readonly Stack<Command> undoStack = new Stack<Command>();
        static readonly Stack<Command> redoStack = new Stack<Command>();

        public static bool IsCommandStarted { get { return open.Count > 0; } }

        /// <summary>caption of the command Undo would take back, null if none</summary>
        public static string UndoCaption { get { return undoStack.Count > 0 ? undoStack.Peek().Caption : null; } }

        public static IDisposable StartCommand(string caption)
        {
            Command command = new Command { Caption = caption, Visible = true };
            open.Add(command);
            return command;
        }

        public static IDisposable StartInvisibleCommand()
        {
            Command command = new Command();
            open.Add(command);
            return command;
        }

        /// <summary>
        /// ends the innermost open command; the outermost goes onto the undo stack
        /// </summary>
        public static void FinishCommand()
        {
            Command command = open[open.Count - 1];
            open.RemoveAt(open.Count - 1);
            command.Finished = true;
            if (open.Count > 0)
                open[open.Count - 1].Changes.AddRange(command.Changes);
            else if (command.Visible && command.Changes.Count > 0)
            {
                undoStack.Push(command);
                redoStack.Clear();
            }
        }

        /// <summary>
        /// records a change already made; with no command open it is simply kept
        /// </summary>
        public static void Record(Action undo, Action redo)
        {
            if (open.Count > 0)
                open[open.Count - 1].Changes.Add(new Change { Undo = undo, Redo = redo });
        }

        public static bool Undo()
        {
            if (undoStack.Count == 0 || IsCommandStarted)
                return false;
            Command command = undoStack.Pop();
            for (int i = command.Changes.Count - 1; i >= 0; i--)
                command.Changes[i].Undo();
            redoStack.Push(command);
            return true;
        }

        public static bool Redo()
        {
            if (redoStack.Count == 0 || IsCommandStarted)
                return false;
            Command command = redoStack.Pop();
            foreach (Change change in command.Changes)
                change.Redo();
            undoStack.Push(command);
            return true;
        }

        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
            Record(
                delegate { if (Directory.Exists(path) && !Directory.EnumerateFileSystemEntries(path).Any()) Directory.Delete(path); },
                delegate { Directory.CreateDirectory(path); });
        }

        /// <summary>
        /// a file the command created: undo takes it away, redo puts it back
        /// </summary>
        public static void WatchNewFile(string path)
        {
            byte[] content = null;
            Record(
                delegate { content = File.ReadAllBytes(path); File.Delete(path); },
                delegate { File.WriteAllBytes(path, content); });
        }
    }
}
