/// <summary>
/// Base for mob buffs: Attach stores the mob, registers the buff under its Type, then calls Apply;
/// Detach unregisters it and calls Free; a null mob is ignored by both.
/// </summary>
public abstract class Buff
{
	protected Mob mob;
	public abstract BuffTypes Type { get; }
	
	
	protected Buff() { }
	public abstract void Apply();
    public abstract void Free();
	public abstract void Update();

	
	public void Attach( Mob aMob )
	{
		if( aMob != null )
		{
			mob = aMob;
			aMob.AddBuff( Type, this );
			Apply();
		}
	}
	

	public void Detach( Mob aMob )
	{
		if( aMob != null )
		{
			aMob.RemoveBuff( Type );
			Free();
		}
	}
	
	
	public virtual void OnMobAttacked() {}
}
