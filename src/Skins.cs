//////////////////////////////////////////////////////////////
// Class Skins
//////////////////////////////////////////////////////////////
using Spine;

public class Skins
{
	/// <summary>
	/// Registry of every selectable outfit. Callers pick a skin by its position here, so appending
	/// is fine, but reordering changes which outfit an existing index refers to.
	/// </summary>
	public readonly static Skin[] All = {
		new SkinFireman(),
		new SkinDoc(),
		new SkinGirl(),
		new SkinEsquimau(),
		new SkinYeti(),
		new SkinPereNoel(),
		new SkinTyrolienne(),
	};

	/// <summary>
	/// An outfit maps each skeleton slot in SKIN_PART to an attachment name, matched purely by
	/// array position through SkinIndex.
	/// </summary>
	public abstract class Skin
	{
		// Skin parts
		private readonly static string[] SKIN_PART = {
			"Fireman_Helmet",         // Skin_Helmet
			"Fireman_Face",           // Skin_Face 
			"Fireman_Eyes",           // Skin_Eyes 
			"Fireman_Arm",            // Skin_Arm 
			"Fireman_Jacket",         // Skin_Jacket 
			"Fireman_Blaster",        // Skin_Blaster  
			"Fireman_Hand",           // Skin_Hand  
			"Fireman_Left_Leg",       // Skin_Left_Leg  
			"Fireman_Right_Leg",      // Skin_Right_Leg 
			"Fireman_Left_Ankle",     // Skin_Left_Ankle  
			"Fireman_Right_Ankle",    // Skin_Right_Ankle 
			"Fireman_Left_Foot",      // Skin_Left_Foot  
			"Fireman_Right_Foot",     // Skin_Right_Foot 
			"Fireman_Jetpack",        // Skin_Jetpack 
		};
		//
		// Enum  Skin_Index
		//
		public enum SkinIndex
		{
			/// <summary>
			/// The order of these values must match SKIN_PART and every subclass's GetParts array,
			/// because the integer value is used directly as the index into both.
			/// </summary>
			Skin_Helmet,
			Skin_Face,
			Skin_Eyes,
			Skin_Arm,
			Skin_Jacket,
			Skin_Blaster,
			Skin_Hand,
			Skin_Left_Leg,
			Skin_Right_Leg,
			Skin_Left_Ankle,
			Skin_Right_Ankle,
			Skin_Left_Foot,
			Skin_Right_Foot,
			/// <summary>
			/// Subclass arrays stop at Skin_Right_Foot and have no entry here; the jetpack
			/// attachment name is built in SetJetPack instead.
			/// </summary>
			Skin_Jetpack
		}
		//
		//GetParts()
		//
		protected abstract string[] GetParts();
		
		// Head: constitued of first 3 parts
		public void SetHead(Skeleton skel)
		{
			// GetParts must return at least Skin_Right_Foot + 1 entries (13), or SetBody reads
			// past the end of the array.
			string[] skinNames = GetParts();
			// The loop bound includes Skin_Eyes, so the head covers indices 0 to 2: helmet, face
			// and eyes.
			for (int i = 0; i <= (int)SkinIndex.Skin_Eyes; ++i) {
				skel.SetAttachment(SKIN_PART[i], skinNames[i]);
			}
		}
		
		// Body: constitued of remaining parts except jetpack
		public void SetBody(Skeleton skel)	{
			string[] skinNames = GetParts();
			// This covers indices 3 to 12, arm through right foot. It deliberately stops before
			// Skin_Jetpack, which GetParts arrays do not contain.
			for (int i=(int)SkinIndex.Skin_Arm; i<=(int)SkinIndex.Skin_Right_Foot; ++i)	{
				skel.SetAttachment(SKIN_PART[i], skinNames[i]);
			}
		}

		/// <summary>
		/// The jetpack is independent of the outfit. For example, index 2 sets the attachment named
		/// "Fireman_Jetpack2" on every skin.
		/// </summary>
		public void SetJetPack(Skeleton skel, int index)
		{
			skel.SetAttachment(SKIN_PART[(int)SkinIndex.Skin_Jetpack], "Fireman_Jetpack" + index);
		}
	}
	private class SkinFireman : Skin
	{
		// Body and head skin's name
		private readonly static string[] SKIN_NAME = {
			"Fireman_Helmet0",        // Skin_Helmet
			"Fireman_Face0",          // Skin_Face 
			"Fireman_Eyes0",          // Skin_Eyes 
			"Fireman_Arm0",           // Skin_Arm 
			"Fireman_Jacket0",        // Skin_Jacket 
			"Fireman_Blaster0",       // Skin_Blaster  
			"Fireman_Hand0",          // Skin_Hand  
			"Fireman_Left_Leg0",      // Skin_Left_Leg  
			"Fireman_Right_Leg0",     // Skin_Right_Leg 
			"Fireman_Left_Ankle0",    // Skin_Left_Ankle  
			"Fireman_Right_Ankle0",   // Skin_Right_Ankle 
			"Fireman_Left_Foot0",     // Skin_Left_Foot  
			"Fireman_Right_Foot0",    // Skin_Right_Foot   
		};
		//
		// Index of each skin's part
		//
		protected override string[] GetParts()
		{
			return SKIN_NAME;
		}
	}
	/// <summary>
	/// The outfits from here on use "blank" in the helmet slot so that no helmet is drawn. "blank"
	/// has to exist as an attachment name in the skeleton data.
	/// </summary>
	private class SkinDoc : Skin
	{
		// Body and head skin's name
		private readonly static string[] SKIN_NAME = {
			"blank",         // No helmet
			"Fireman_Face1", // Skin_Face 
			"Fireman_Eyes1", // Skin_Eyes 
			"Fireman_Arm1",  // Skin_Arm 
			"Fireman_Jacket1", // Skin_Jacket 
			"Fireman_Blaster1", // Skin_Blaster  
			"Fireman_Hand1", // Skin_Hand  
			"Fireman_Left_Leg1", // Skin_Left_Leg  
			"Fireman_Right_Leg1", // Skin_Right_Leg 
			"Fireman_Left_Ankle1", // Skin_Left_Ankle  
			"Fireman_Right_Ankle1", // Skin_Right_Ankle 
			"Fireman_Left_Foot1", // Skin_Left_Foot  
			"Fireman_Right_Foot1", // Skin_Right_Foot   
		};
		//
		// Index of each skin's part
		//
		protected override string[] GetParts()
		{
			return SKIN_NAME;
		}
	}
	private class SkinGirl : Skin
	{
		// Body and head skin's name
		private readonly static string[] SKIN_NAME = {
			"blank",         // No helmet
			"Fireman_Face2", // Skin_Face 
			"Fireman_Eyes2", // Skin_Eyes 
			"Fireman_Arm2",  // Skin_Arm 
			"Fireman_Jacket2", // Skin_Jacket 
			"Fireman_Blaster2", // Skin_Blaster  
			"Fireman_Hand2", // Skin_Hand  
			"Fireman_Left_Leg2", // Skin_Left_Leg  
			"Fireman_Right_Leg2", // Skin_Right_Leg 
			"Fireman_Left_Ankle2", // Skin_Left_Ankle  
			"Fireman_Right_Ankle2", // Skin_Right_Ankle 
			"Fireman_Left_Foot2", // Skin_Left_Foot  
			"Fireman_Right_Foot2", // Skin_Right_Foot   
		};
		//
		// Index of each skin's part
		//
		protected override string[] GetParts()
		{
			return SKIN_NAME;
		}
	}

	private class SkinEsquimau : Skin
	{
		// Body and head skin's name
		private readonly static string[] SKIN_NAME = {
			"blank",         // No helmet
			"Esquimau_Face", // Skin_Face 
			"Esquimau_Eyes", // Skin_Eyes 
			"Esquimau_Arm",  // Skin_Arm 
			"Esquimau_Body", // Skin_Jacket 
			"Esquimau_Blaster", // Skin_Blaster  
			"Esquimau_Hand", // Skin_Hand  
			"Esquimau_Left_Leg", // Skin_Left_Leg  
			"Esquimau_Right_Leg", // Skin_Right_Leg 
			"Esquimau_Left_Ankle", // Skin_Left_Ankle  
			"Esquimau_Right_Ankle", // Skin_Right_Ankle 
			"Esquimau_Left_Foot", // Skin_Left_Foot  
			"Esquimau_Right_Foot", // Skin_Right_Foot   
		};
		//
		// Index of each skin's part
		//
		protected override string[] GetParts()
		{
			return SKIN_NAME;
		}
	}

	/// <summary>
	/// Ankles are set to "blank" here, so this outfit has no visible ankle pieces.
	/// </summary>
	private class SkinYeti : Skin
	{
		// Body and head skin's name
		private readonly static string[] SKIN_NAME = {
			"blank",         // No helmet
			"Yeti_Face", // Skin_Face 
			"Yeti_Eyes", // Skin_Eyes 
			"Yeti_Arm",  // Skin_Arm 
			"Yeti_Body", // Skin_Jacket 
			"Yeti_Blaster", // Skin_Blaster  
			"Yeti_Hand", // Skin_Hand  
			"Yeti_Left_Leg", // Skin_Left_Leg  
			"Yeti_Right_Leg", // Skin_Right_Leg 
			"blank", // Skin_Left_Ankle  
			"blank", // Skin_Right_Ankle 
			"Yeti_Left_Foot", // Skin_Left_Foot  
			"Yeti_Right_Foot", // Skin_Right_Foot   
		};
		//
		// Index of each skin's part
		//
		protected override string[] GetParts()
		{
			return SKIN_NAME;
		}
	}
	private class SkinPereNoel : Skin
	{
		// Body and head skin's name
		private readonly static string[] SKIN_NAME = {
			"blank",         // No helmet
			"PereNoel_Face", // Skin_Face 
			"PereNoel_Eyes", // Skin_Eyes 
			"PereNoel_Arm",  // Skin_Arm 
			"PereNoel_Body", // Skin_Jacket 
			"PereNoel_Blaster", // Skin_Blaster  
			"PereNoel_Hand", // Skin_Hand  
			"PereNoel_Left_Leg", // Skin_Left_Leg  
			"PereNoel_Right_Leg", // Skin_Right_Leg 
			"PereNoel_Left_Ankle", // Skin_Left_Ankle  
			"PereNoel_Right_Ankle", // Skin_Right_Ankle 
			"PereNoel_Left_Foot", // Skin_Left_Foot  
			"PereNoel_Right_Foot", // Skin_Right_Foot   
		};
		//
		// Index of each skin's part
		//
		protected override string[] GetParts()
		{
			return SKIN_NAME;
		}
	}
	/// <summary>
	/// Ankles and feet are set to "blank" here, so the lower legs are the last visible pieces of
	/// this outfit.
	/// </summary>
	private class SkinTyrolienne : Skin
	{
		// Body and head skin's name
		private readonly static string[] SKIN_NAME = {
			"blank",         // No helmet
			"Tyrolienne_Face", // Skin_Face 
			"Tyrolienne_Eyes", // Skin_Eyes 
			"Tyrolienne_Arm",  // Skin_Arm 
			"Tyrolienne_Body", // Skin_Jacket 
			"Tyrolienne_Blaster", // Skin_Blaster  
			"Tyrolienne_Hand", // Skin_Hand  
			"Tyrolienne_Left_Leg", // Skin_Left_Leg  
			"Tyrolienne_Right_Leg", // Skin_Right_Leg 
			"blank", // Skin_Left_Ankle  
			"blank", // Skin_Right_Ankle 
			"blank", // Skin_Left_Foot  
			"blank", // Skin_Right_Foot   
		};
		//
		// Index of each skin's part
		//
		protected override string[] GetParts()
		{
			return SKIN_NAME;
		}
	}
}
