/*
 * Declares a contract for objects that advance by an elapsed-time step dt.
 */
namespace RalveBex.Framework
{
	public interface GameObj
	{
		void Update(float dt);
	}
}
