/*
 * Defines the name/value entries behind ConfigOption's settings lists, plus enums for backend
 * location, workspace and entry state. KeyNameList looks names up ignoring case, and its Add
 * updates an existing entry rather than appending a duplicate. Each entry records how it last
 * changed through State.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaRo.Word.Config
{
    public interface IKeyName
    {
        string Name { get; set; }
        object Value { get; set; }
        State State { get; set; }
        DateTime? Updated { get; set; }
    }
    public enum LocationType
    {
        None,
        InProcess,
        Python,
        OnlineApi,
        LocalHostApi
    }
    public enum WorkspaceType
    {
        None,
        Default,
        /// <summary>
        /// Dehlij is pinned to 3, so Kalimati, Baak and Ritobak continue at 4, 5 and 6.
        /// </summary>
        Dehlij = 3,
        Kalimati,
        Baak,
        Ritobak
    }
    /// <summary>
    /// Values are distinct powers of two.
    /// </summary>
    public enum State
    {
        None = 0,
        Create = 1,
        Edit = 2,
        Delete = 4,
        Hashed = 64
    }

    public class KeyName: IKeyName
    {
        string _mode = "plain";
        string _name = "plain";
        object _value = "plain";
        State _state = State.None;
        DateTime? _updated = DateTime.Now;
        public string Name { get => _name; set => _name = value; }
        public DateTime? Updated { get => _updated; set => _updated = value; }
        /// <summary>
        /// Assigning Value always resets State to Create, so a caller that wants another state must
        /// set it afterwards.
        /// </summary>
        public object Value { get => _value; set { _value = value; _state = State.Create; } }
        public State State { get => _state; set => _state = value; }

        public string Text()
        {
            if(Value == null) return string.Empty;
            return this.Value.ToString();
        }
    }

    public class KeyNameList : List<KeyName>
    {
        public KeyNameList() : base()
        {

        }
        /// <summary>
        /// A new name is appended and gets State Create from the Value setter. For an existing
        /// name, the last match is updated, and State is set to Edit after Value, because the Value
        /// setter would otherwise leave it as Create.
        /// </summary>
        public KeyName Add(string key, object value)
        {
            var item = GetName(key);
            if(item == null)
            {
                item = new KeyName() { Name = key, Value = value};
                this.Add(item);
            }
            else
            {
                item.Value = value;
                item.Updated = DateTime.Now;
                item.State = State.Edit;
            }
            return item;
        }

        /// <summary>
        /// Returns the last entry whose name equals key ignoring case, or null when none does.
        /// </summary>
        public KeyName GetName(string key)
        {
            return this.Where(x => x.Name.ToLower() == key.ToLower())
                    .LastOrDefault();
        }

        public bool Contains(string key)
        {
            return this.Where(x => x.Name.ToLower() == key.ToLower()).Any();
        }
    }


}
