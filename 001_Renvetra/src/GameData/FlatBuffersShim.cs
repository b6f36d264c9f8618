// The *List.cs loaders were written against the pre-23 FlatBuffers runtime, whose namespace was
// FlatBuffers (`using FlatBuffers;`, `new ByteBuffer(bytes)`); the runtime package used here,
// Google.FlatBuffers, names it Google.FlatBuffers. This one class lets them compile unchanged.
namespace FlatBuffers
{
    public class ByteBuffer : Google.FlatBuffers.ByteBuffer
    {
        public ByteBuffer(byte[] buffer) : base(buffer) { }
    }
}
