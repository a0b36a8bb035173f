/*
 * Attribute types, and modifiers that report their attribute data by filling a caller-supplied
 * list.
 */
namespace Game.RPG
{
	using System.Collections.Generic;

	public enum EAttributeType
	{
		MovementSpeed = 0,
		Strength      = 1
	}

	public interface IAttributeModifier
	{
		void GetModifiers(List<AttributeData> list);
	}
}
