/*
 * Declares a public model type that has no members.
 */
namespace Guillotine.Shared.Models
{
	public class FAABResultItem
	{


	}
}
