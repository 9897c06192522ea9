/*
 * Checks the Vector2Int and Vector3Int formatters by writing both into one stream and reading them
 * back in the same order. It also checks the serialization hooks of SerializedNetworkBehaviour
 * through a small Tile subclass.
 */
using System.IO;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class SerializationTests : EngineTest
{
    class Tile : SerializedNetworkBehaviour
    {
        public Vector2Int cell;
        public int level;
        public (Vector2Int, int) seen;

        protected override void OnBeforeSerialize()
        {
            // Level is derived from cell, so with cell (4, 9) the stored level is 13, not the 6
            // set before.
            level = cell.x + cell.y;
        }

        protected override void OnAfterDeserialize()
        {
            seen = (cell, level);
        }
    }

    [Fact]
    public void FormattersReadBackEachFieldInPlace()
    {
        var stream = new MemoryStream();
        new Vector2IntFormatter().Serialize(new Vector2Int(3, -7), new BinaryDataWriter(stream));
        new Vector3IntFormatter().Serialize(new Vector3Int(1, 2, 3), new BinaryDataWriter(stream));
        stream.Position = 0;
        var reader = new BinaryDataReader(stream);
        Assert.Equal(new Vector2Int(3, -7), new Vector2IntFormatter().Deserialize(reader));
        Assert.Equal(new Vector3Int(1, 2, 3), new Vector3IntFormatter().Deserialize(reader));
    }

    [Fact]
    public void SerializedNetworkBehaviourStoresWhatItsHookPreparedAndRestoresBeforeItsHook()
    {
        var tile = new GameObject("Tile").AddComponent<Tile>();
        tile.cell = new Vector2Int(4, 9);
        tile.level = 6;
        var receiver = (ISerializationCallbackReceiver)tile;

        receiver.OnBeforeSerialize();
        // Fields are scrambled between the two callbacks to show that the stored values are
        // restored before Tile's own hook reads them.
        tile.cell = new Vector2Int(-1, -1);
        tile.level = -1;
        receiver.OnAfterDeserialize();

        Assert.Equal((new Vector2Int(4, 9), 13), tile.seen);
        // For an initial-state write, OnSerialize is expected to report that nothing was written.
        Assert.False(tile.OnSerialize(new NetworkWriter(), true));
    }
}
