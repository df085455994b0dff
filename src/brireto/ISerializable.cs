/*
 * Saving and loading state through a SaveList passed by reference, each call returning a bool.
 */
namespace brireto
{
    public interface ISerializable
    {
        bool Serialize(ref SaveList data);


        bool Deserialize(ref SaveList data);
    }
}
