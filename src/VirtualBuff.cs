/*
 * Effect records an isVirtual value change (multiply by 1) on the target, and Expire pops each
 * recorded change; no visual is added.
 */
using UnityEngine;
public class VirtualBuff :Buff{
	public VirtualBuff():base(null){
		
	}
	public override void Effect (object obj = null) {
		ValueChange valueChange = ToUnit.SkillManager.PushValueChange(ValueName.isVirtual,"*",1f);
		valueChanges.Add(valueChange);
	}
	public override void Expire ()
	{
		for(int i =0,n = valueChanges.Count;i<n;i++){
			ToUnit.SkillManager.PopValueChange(valueChanges[i]);
		}
	}

	
}
