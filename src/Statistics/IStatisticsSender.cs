/*
 * Contract for transmitting statistics payloads given as raw bytes.
 */
namespace Common.Statistics
{
    public interface IStatisticsSender
    {
        void Send(byte[] byteData);
    }
}
