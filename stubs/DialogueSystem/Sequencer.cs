// Stand-in for the Pixel Crushers Dialogue System's Sequencer and SequencerCommand. A sequence such as
//   AddGold(speaker, 5); required Delay(2)@1; Other(a, b)
// holds commands separated by ";", their arguments separated by ",", an optional start time "@seconds" (real time
// since the sequence started) and an optional "required" prefix (ignored). Each command runs as the component
// SequencerCommand<Name>, found by type name and added to the sequencer's GameObject; the argument "entrytag"
// becomes the entry's tag. A command ends when it calls Stop(); the sequence ends when all its commands have stopped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class Sequencer : MonoBehaviour
    {
        static readonly Regex commandSyntax = new Regex(@"^(?:required\s+)?(?<name>[A-Za-z_][A-Za-z0-9_]*)\s*(?:\((?<args>[^)]*)\))?\s*(?:@\s*(?<time>\d+(?:\.\d+)?))?$", RegexOptions.Singleline);
        static readonly Dictionary<string, Type> commandTypes = new Dictionary<string, Type>();

        readonly List<(string name, string[] args, float at)> pending = new List<(string, string[], float)>();
        readonly List<SequencerCommand> active = new List<SequencerCommand>();
        Transform speaker, listener;
        Action finished;
        bool playing;
        float startTime;

        internal void PlaySequence(string sequence, Transform speaker, Transform listener, string entrytag, Action finished)
        {
            Stop();
            this.speaker = speaker;
            this.listener = listener;
            this.finished = finished;
            playing = true;
            startTime = Time.realtimeSinceStartup;
            foreach (string text in (sequence ?? "").Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
            {
                Match m = commandSyntax.Match(text);
                if (!m.Success)
                {
                    if (DialogueDebug.logWarnings) Debug.LogWarning("Dialogue System: Sequencer cannot read the command \"" + text + "\"");
                    continue;
                }
                string args = m.Groups["args"].Value.Trim();
                string[] parameters = args.Length == 0 ? new string[0]
                    : args.Split(',').Select(a => a.Trim()).Select(a => a == "entrytag" ? entrytag : a).ToArray();
                float at = m.Groups["time"].Success ? float.Parse(m.Groups["time"].Value, CultureInfo.InvariantCulture) : 0f;
                pending.Add((m.Groups["name"].Value, parameters, at));
            }
            StartDueCommands();
        }

        /// <summary>Stops every command of the sequence and drops the ones not started; the sequence does not report its end.</summary>
        internal void Stop()
        {
            pending.Clear();
            foreach (SequencerCommand command in active.ToArray()) command.Cancel();
            active.Clear();
            finished = null;
            playing = false;
        }

        internal void OnCommandStopped(SequencerCommand command) => active.Remove(command);

        void Update()
        {
            if (!playing) return;
            StartDueCommands();
            if (pending.Count > 0 || active.Count > 0) return;
            playing = false;
            Action done = finished;
            finished = null;
            done?.Invoke();
        }

        void StartDueCommands()
        {
            float elapsed = Time.realtimeSinceStartup - startTime;
            foreach (var command in pending.Where(c => c.at <= elapsed + 1e-5f).ToList())
            {
                pending.Remove(command);
                Type type = CommandType(command.name);
                if (type == null)
                {
                    if (DialogueDebug.logWarnings) Debug.LogWarning("Dialogue System: Sequencer has no command " + command.name);
                    continue;
                }
                var component = (SequencerCommand)gameObject.AddComponent(type);
                active.Add(component);
                component.Initialize(this, speaker, listener, command.args);
            }
        }

        static Type CommandType(string name)
        {
            if (commandTypes.TryGetValue(name, out Type type)) return type;
            try
            {
                type = Assets.FindType("SequencerCommand" + name);
            }
            catch (InvalidDataException)
            {
                type = null;
            }
            if (type != null && !typeof(SequencerCommand).IsAssignableFrom(type)) type = null;
            return commandTypes[name] = type;
        }
    }
}

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public abstract class SequencerCommand : MonoBehaviour
    {
        string[] parameters = new string[0];
        Sequencer sequencer;
        Transform speaker, listener;

        public bool IsPlaying { get; protected set; }

        internal void Initialize(Sequencer sequencer, Transform speaker, Transform listener, string[] parameters)
        {
            this.sequencer = sequencer;
            this.speaker = speaker;
            this.listener = listener;
            this.parameters = parameters;
            IsPlaying = true;
        }

        /// <summary>Ends the command: the sequencer counts it done and the component is destroyed at the end of the frame.</summary>
        protected void Stop()
        {
            IsPlaying = false;
            if (sequencer != null) sequencer.OnCommandStopped(this);
            Destroy(this);
        }

        internal void Cancel()
        {
            IsPlaying = false;
            Destroy(this);
        }

        protected string GetParameter(int i, string defaultValue = null) => i >= 0 && i < parameters.Length ? parameters[i] : defaultValue;

        protected int GetParameterAsInt(int i, int defaultValue = 0) =>
            int.TryParse(GetParameter(i), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;

        protected bool GetParameterAsBool(int i, bool defaultValue = false) => bool.TryParse(GetParameter(i), out bool value) ? value : defaultValue;

        protected string GetParameters() => string.Join(",", parameters);

        protected Transform GetSubject(int i, Transform defaultSubject = null) => GetSubject(GetParameter(i), defaultSubject);

        /// <summary>"speaker", "listener", a registered actor's name or a GameObject's name; the default when none is found.</summary>
        protected Transform GetSubject(string specifier, Transform defaultSubject = null)
        {
            if (string.IsNullOrEmpty(specifier)) return defaultSubject;
            if (string.Equals(specifier, "speaker", StringComparison.OrdinalIgnoreCase)) return speaker != null ? speaker : defaultSubject;
            if (string.Equals(specifier, "listener", StringComparison.OrdinalIgnoreCase)) return listener != null ? listener : defaultSubject;
            Transform found = CharacterInfo.GetRegisteredActorTransform(specifier);
            if (found == null) found = GameObject.Find(specifier)?.transform;
            return found != null ? found : defaultSubject;
        }
    }
}
