using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obsalin.Model;

namespace Obsalin.Component
{
    /// <summary>
    /// The store: buffered items go, by type, to {folder}/{type name}.json on Save.
    /// </summary>
    public class DataService
    {
        private readonly string _folder;
        private readonly List<object> _buffer = new List<object>();
        private readonly Dictionary<string, Dictionary<string, OfferDto>> _maps = new Dictionary<string, Dictionary<string, OfferDto>>();

        public DataService(string folder)
        {
            _folder = folder;
        }

        /// <summary>The offer map kept in the file at path: read once, then kept, and written back on Save.</summary>
        public Dictionary<string, OfferDto> HandleRefPath(string path)
        {
            if (!_maps.TryGetValue(path, out var map))
            {
                map = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, OfferDto>>(File.ReadAllText(path)) : new Dictionary<string, OfferDto>();
                _maps[path] = map;
            }
            return map;
        }

        public void HandleInserAndUpdate<T>(T item)
        {
            _buffer.Add(item);
        }

        /// <summary>Writes nothing when nothing was buffered: the maps change only beside a buffered item.</summary>
        public void Save()
        {
            if (_buffer.Count == 0)
                return;
            foreach (var group in _buffer.GroupBy(x => x.GetType().Name))
            {
                string path = Path.Combine(_folder, group.Key + ".json");
                var rows = File.Exists(path) ? JArray.Parse(File.ReadAllText(path)) : new JArray();
                foreach (var item in group)
                    rows.Add(JObject.FromObject(item));
                File.WriteAllText(path, rows.ToString());
            }
            _buffer.Clear();
            foreach (var map in _maps)
                File.WriteAllText(map.Key, JsonConvert.SerializeObject(map.Value));
        }
    }
}
