/*
 * Holds a share link and three on/off flags read from a stored table row. readFields fills each
 * property from the input by key after the base class reads its own fields, and write puts the
 * same four keys back after the base output.
 */
using UnityEngine;
using cn.bmob.io;

public class CShareddate : BmobTable
	{
		string sharedAdd;
		BmobBoolean Sharedbtnok;
		BmobBoolean openAppAds;
		BmobBoolean showbanner;
		
		public string SharedAdd {
				get { return sharedAdd; }
				set { sharedAdd = value; }
		}
		
		public BmobBoolean Sharedbtnok1 {
				get { return Sharedbtnok; }
				set { Sharedbtnok = value; }
		}
		
		public BmobBoolean gopenappAds {
				get { return openAppAds; }
				set { openAppAds = value; }
		}

		public BmobBoolean shbanner {
				get { return showbanner; }
				set { showbanner = value; }
		}

		public override void readFields (BmobInput input)
		{
				base.readFields (input);
				// These keys must match the stored column names; the property names differ from
				// them and do not matter here.
				this.SharedAdd = input.getString ("sharedAdd");
				this.Sharedbtnok1 = input.getBoolean ("Sharedbtnok");
				this.gopenappAds = input.getBoolean ("openAppAds");
				this.shbanner = input.getBoolean ("showbanner");
		}
		
		public override void write (BmobOutput output, bool all)
		{
				base.write (output, all);
				output.Put ("sharedAdd", SharedAdd);
				output.Put ("Sharedbtnok", Sharedbtnok1);
				output.Put ("openAppAds", openAppAds);
				output.Put ("showbanner", showbanner);
		}
}
