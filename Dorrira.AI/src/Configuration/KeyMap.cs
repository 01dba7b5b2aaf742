/*
 * Holds name/value pairs that raise change notifications, and a list of them used like a small
 * dictionary keyed by Name. Lookups take the first pair whose Name matches. AddOrUpdate never adds
 * a second pair for a name already present; it overwrites that pair's Value, and every Add
 * overload goes through it. A static lock object, shared by all KeyMapList instances, guards the
 * constructors, AddOrUpdate, Items and the snapshot members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorrira.AI.Configuration
{
    public class KeyMap : ViewModelBase
    {
        private string _Name;

        public KeyMap()
        {
        }

        public KeyMap(string v1, object v2)
        {
            this.Name = v1;
            this.Value = v2;
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                // String != compares by value, so assigning an equal name raises no
                // PropertyChanged.
                if (_Name != value)
                {
                    _Name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        private object _Value;

        public object Value
        {
            get { return _Value; }
            set
            {
                // For object this is a reference comparison, so a newly boxed 5 replacing an
                // existing boxed 5 still counts as a change and raises the event.
                if (_Value != value)
                {
                    _Value = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }
    }

    public class KeyMapList:ViewModelBase
    {
        private List<KeyMap> items = new List<KeyMap>();
        /// <summary>
        /// Defaults to and. This class only stores the value and exposes it through Operation.
        /// </summary>
        private string operation = "and";
        /// <summary>
        /// Static, so one lock serializes these sections across every instance.
        /// </summary>
        static private readonly object lck = new object();
        public KeyMapList()
        {
        }
        /// <summary>
        /// Adopts the caller's list itself, so later changes through either reference show in both.
        /// </summary>
        public KeyMapList(List<KeyMap> maps)
        {
            lock(lck)
            {
                this.items = maps;
            }    
        }

        public bool ContainsKey(string key)
        {
             return items.Where(x=>x.Name==key).Any();    
        }
        public string GetString(string key)
        {
            var map = items.Where(x => x.Name == key).FirstOrDefault();
            // A missing key gives an empty string, while a present key whose Value is null gives
            // null.
            return map==null?"":map.Value?.ToString();
        }

        public object GetValue(string key)
        {
            var map = items.Where(x => x.Name == key).FirstOrDefault();
            return map == null ? null : map.Value;
        }

        /// <summary>
        /// Removes only the first pair with that name and returns this for chaining.
        /// </summary>
        public KeyMapList Remove(string key)
        {
            var map = items.Where(x => x.Name == key).FirstOrDefault();
            if (map != null)
            {
                items.Remove(map);
            }
            return this;
        }
        public KeyMapList Add(string key, object value)
        {
            AddOrUpdate(key, value);
            return this;
        }
        public KeyMapList Add(KeyMap map) 
        { 
            AddOrUpdate(map.Name, map.Value);
            return this;
        }
        public KeyMapList AddRange(List<KeyMap> maps)
        {
           maps.ForEach(map => { AddOrUpdate(map.Name, map.Value); });
           return this;
        }
        public int Count
        {
            get { 
                return items.Count();
            }
        }
        /// <summary>
        /// Dictionary keys are unique, so the list built here has no duplicate names.
        /// </summary>
        public KeyMapList(Dictionary<string,object> maps)
        {
            lock (lck)
            {
                this.items = maps.Select(x=> new KeyMap() { Name=x.Key, Value=x.Value }).ToList();
            }
        }
        public List<KeyMap> Items
        {
            // Returns the live list, not a copy; the lock covers only reading the reference.
            get {
                lock(lck) 
                { 
                    return items; 
                } 
            }
            set { 
                lock(lck)
                { 
                    items = value; 
                }
            }
        }
        public Dictionary<string,object> ToDictionary()
        {
            lock (lck)
            {
                // Throws ArgumentException if two pairs share a Name. That can come from a list
                // given to the list constructor, a list set through Items, or edits to the list
                // Items returns.
                return items.ToDictionary(x => x.Name, x => x.Value);
            }
        }
        public List<string> Keys
        {
            get
            {
                lock(lck)
                {
                    return items.Select(x => x.Name).ToList();
                }    
            }
        }
        public List<Object> Values
        {
            get
            {
                lock (lck)
                {
                    return items.Select(x => x.Value).ToList();
                }
            }
        }

        public string Operation { get => operation; set => operation = value; }

        /// <summary>
        /// Matches Name with ordinal, case-sensitive ==. An existing pair keeps its position and
        /// gets the new Value, raising its own PropertyChanged when the reference differs.
        /// </summary>
        public KeyMapList AddOrUpdate(string key, object value)
        {
            KeyMap map;
            lock (lck)
            {
                map = items.Where(x => x.Name == key).FirstOrDefault();
                if (map == null)
                {
                    map = new KeyMap() { Name = key, Value = value };
                    items.Add(map);
                }
                else
                {
                    map.Value = value;
                }
            }
            return this;
        }
    }
}
