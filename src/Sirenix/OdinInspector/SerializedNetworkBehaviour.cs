namespace Sirenix.OdinInspector
{
    using UnityEngine;
    using UnityEngine.Networking;
    using Sirenix.Serialization;
    using UnityEngine.Serialization;

    /// <summary>
    /// The serialized monobehaviour implements a fix for the <see cref="ShowInInspectorAttribute">[ShowInInspector]</see> attribute which is broken in regular monobehaviours.
    /// </summary>
    /// <seealso cref="UnityEngine.MonoBehaviour" />
    /// <seealso cref="ISerializationCallbackReceiver" />
    /// <seealso cref="ISupportsPrefabSerialization" />
    [ShowOdinSerializedPropertiesInInspector]
    public abstract class SerializedNetworkBehaviour : NetworkBehaviour, ISerializationCallbackReceiver, ISupportsPrefabSerialization
    {
        /// <summary>
        /// Holds the data that Odin serializes, because Unity cannot serialize it itself.
        /// </summary>
        [SerializeField, HideInInspector]
        private SerializationData serializationData;

        SerializationData ISupportsPrefabSerialization.SerializationData { get { return this.serializationData; } set { this.serializationData = value; } }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // Odin's deserialization runs before the subclass hook, so the hook sees fields that
            // are already filled in.
            UnitySerializationUtility.DeserializeUnityObject(this, ref this.serializationData);

            this.OnAfterDeserialize();
        }


        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            // The subclass hook runs before Odin serializes the object, so changes made in the
            // hook are included in that pass.
            this.OnBeforeSerialize();

            UnitySerializationUtility.SerializeUnityObject(this, ref this.serializationData);
        }

        /// <summary>
        /// Called when the data has been deserialized.
        /// </summary>
        protected virtual void OnAfterDeserialize()
        {
        }

        /// <summary>
        /// Called before serializing the data.
        /// </summary>
        protected virtual void OnBeforeSerialize()
        {
        }

        public override bool OnSerialize(NetworkWriter writer, bool forceAll)
        {
            // Returning false means this behaviour never sends any sync data over the network.
            return false;
        }

        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }
    }
}
