using UnityEngine;
using System.Collections;

public class GameControllerMulti : MonoBehaviour
{
		private GameController gm;
		private GameControllerLogicaPartita gmlp;
		// Use this for initialization
		void Start ()
		{
				gm = GetComponent<GameController> ();
				gmlp = GetComponent<GameControllerLogicaPartita> ();
		}
	
		// Update is called once per frame
		void Update ()
		{
				gm.FunzioneGenerale ();
				if (VittoriaInMulti ()) {
						EseguiVittoriaMulti ();
				}
		}
		/// <summary>
		/// Esegui il keyframe di vittoria
		/// </summary>
		void EseguiVittoriaMulti ()
		{
				gm.EseguiVittoria ();
				gmlp.vittoria = true;
				// vittoria is set before PassaTurno, so VittoriaInMulti is false on later frames
				// and the win is sent only once.
				gmlp.PassaTurno (gm.colpi, true);
		}
		/// <summary>
		/// Ritorna true se si è vinto nella modalittà asincrona
		/// </summary>
		/// <returns><c>true</c>, Hai vinto <c>false</c> Hai perso</returns>
		bool VittoriaInMulti ()
		{
				return gm.Vittoria () && !gmlp.vittoria;
		}

		public IEnumerator AttaccoFinito ()
		{
				gm.toccaAme = false;
				// Waits for any extra weapon move and for meteors to finish before passing the
				// turn.
				while (gmlp.secondaMossa || gm.meteoreAttive)
						yield return new WaitForEndOfFrame ();
				yield return new WaitForSeconds (0.4f);
				// A winning shot has already passed the turn through EseguiVittoriaMulti.
				if (!gmlp.vittoria)
						gmlp.PassaTurno (gm.colpi, false);
		}
}
