/*
 * Builds a lookup from readable display names to game model names, mostly animals followed by a
 * few ambient female peds, and hands it out as a new table on each call.
 */
namespace PedSelector
{
    class GamePeds
    {
        public static System.Collections.Hashtable Peds()
        {
			// Hashtable.Add throws on a repeated key, so every display name below must be unique,
			// while two names could still share one model.
			System.Collections.Hashtable NPCs = new System.Collections.Hashtable();
			NPCs.Add("Boar","A_C_Boar");
			NPCs.Add("Chickenhawk","A_C_Chickenhawk");
			NPCs.Add("Chimp","A_C_Chimp");
			NPCs.Add("Chop","A_C_Chop");
			NPCs.Add("Cormorant","A_C_Cormorant");
			NPCs.Add("Cow","A_C_Cow");
			NPCs.Add("Coyote","A_C_Coyote");
			NPCs.Add("Crow","A_C_Crow");
			NPCs.Add("Deer","A_C_Deer");
			NPCs.Add("Fish","A_C_Fish");
			NPCs.Add("Hen","A_C_Hen");
			NPCs.Add("Husky","A_C_Husky");
			NPCs.Add("Lion","A_C_MtLion");
			NPCs.Add("Pig","A_C_Pig");
			NPCs.Add("Pigeon","A_C_Pigeon");
			NPCs.Add("Rat","A_C_Rat");
			NPCs.Add("Retriever","A_C_Retriever");
			NPCs.Add("Rhesus","A_C_Rhesus");
			NPCs.Add("Rottweiler","A_C_Rottweiler");
			NPCs.Add("Seagull","A_C_Seagull");
			NPCs.Add("Shark Tiger","A_C_SharkTiger");
			NPCs.Add("Shepherd","A_C_Shepherd");
			NPCs.Add("Beach 1","A_F_M_Beach_01");
			NPCs.Add("Bev Hills 1","A_F_M_BevHills_01");
			NPCs.Add("Bev Hills 2","A_F_M_BevHills_02");
			NPCs.Add("Body Builder 1","A_F_M_BodyBuild_01");
			// A new table is built per call, so a caller can change the one it gets without
			// affecting later calls.
			return NPCs;
        }
    }
}
