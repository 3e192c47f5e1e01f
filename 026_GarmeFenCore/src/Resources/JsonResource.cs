/*
 * Resource whose typed data arrives as a JSON string. Setting JsonString only stores the text and
 * marks the data stale, and both getters throw until OnDeserialize turns the text into Data.
 * Cloning copies the base resource under a lock, then fills the clone's Data through the
 * serializer.
 */
namespace GarmeFen.Core.Resources
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public abstract class JsonResource<T> : Resource, IJsonResource
    {
        #region Fields

        private readonly object _cloningLock = new object();

        private T _wrapped;
        private string _json;

        /// <summary>
        /// True only while base.Clone runs under the lock; during that time JsonString returns null
        /// instead of serializing.
        /// </summary>
        private bool _cloning;

        /// <summary>
        /// Set by the JsonString setter and cleared by DeserializeJson.
        /// </summary>
        private bool _needToDeserializeJson;

        #endregion
        #region Properties

        /// <summary>
        /// Each access creates a new serializer; subclasses may supply another.
        /// </summary>
        protected virtual IJsonDataSerializer<T> JsonDataSerializer => new JsonDataSerializer<T>();

        public string JsonString
        {
            get
            {
                ThrowIfJsonNotDeserialized();

                lock (_cloningLock)
                    if (_cloning)
                        return null;

                return JsonDataSerializer.Serialize(_wrapped);
            }
            set
            {
                _json = value;
                _needToDeserializeJson = true;
            }
        }

        [XmlIgnore]
        public T Data
        {
            get
            {
                ThrowIfJsonNotDeserialized();

                return _wrapped;
            }
            set => _wrapped = value;
        }

        #endregion
        #region Methods
        
        public override void OnDeserialize()
        {
            base.OnDeserialize();

            // With no stored text, Data keeps its value and the hook is skipped.
            if (_json == null)
                return;

            DeserializeJson();

            OnDeserializeJson();
        }

        protected virtual void OnDeserializeJson() { }

        private void DeserializeJson()
        {
            _wrapped = _json == null ? default(T) : JsonDataSerializer.Deserialize(_json);
            // Clearing the text and the flag makes the getters usable again.
            _json = null;
            _needToDeserializeJson = false;
        }

        private void ThrowIfJsonNotDeserialized()
        {
            if (_needToDeserializeJson)
                throw new InvalidOperationException("Json wasn't deserialized");
        }        
        
        public override Resource Clone() => CloneUsingDeserializer(r => r.JsonDataSerializer);

        protected JsonResource<T> CloneUsingDeserializer(Func<JsonResource<T>, IJsonDataSerializer<T>> createDeserializer)
        {
            JsonResource<T> cloned;

            lock (_cloningLock)
            {
                _cloning = true;
                cloned = (JsonResource<T>) base.Clone();
                _cloning = false;
            }

            // The clone's Data is replaced by the serializer's Clone of this instance's Data.
            cloned.Data = createDeserializer.Invoke(cloned).Clone(Data);

            // The clone counts as deserialized whatever flag it copied, and its hook runs as after
            // a normal deserialization.
            cloned._needToDeserializeJson = false;
            cloned.OnDeserializeJson();

            return cloned;
        }

        #endregion
    }
}
