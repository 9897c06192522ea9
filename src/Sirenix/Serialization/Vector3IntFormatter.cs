/*
 * An Odin formatter that stores a Vector3Int as its x, y and z components in that order, each
 * written with Odin's int serializer.
 */
namespace Sirenix.Serialization
{
    using UnityEngine;

    public class Vector3IntFormatter : MinimalBaseFormatter<Vector3Int>
    {
        /// <summary>
        /// Fetched once and shared by every Read and Write.
        /// </summary>
        private static readonly Serializer<int> Serializer = Sirenix.Serialization.Serializer.Get<int>();

        /// <summary>
        /// Reads in the same x, y, z order that Write uses; changing one order without the other
        /// mixes up the components of stored data.
        /// </summary>
        protected override void Read(ref Vector3Int value, IDataReader reader)
        {
            value.x = Serializer.ReadValue(reader);
            value.y = Serializer.ReadValue(reader);
            value.z = Serializer.ReadValue(reader);
        }

        protected override void Write(ref Vector3Int value, IDataWriter writer)
        {
            Serializer.WriteValue(value.x, writer);
            Serializer.WriteValue(value.y, writer);
            Serializer.WriteValue(value.z, writer);
        }
    }
}
