/// <summary>
/// A source of attribute changes (equipment, talents, game effects). The AttributeMgr asks every
/// modifier it holds to add its share to the modifier info of the attribute being read.
/// </summary>
public interface AttributeModifier
{
	void modifyValue(AttributeModifierInfo modInfo);
}
