/*
 * Lets the player place ships on a 10×10 grid by touch, and can also place every ship at random.
 * The grid lives in the controller's matrixPos: "0" marks a free cell, and an occupied cell holds
 * the ship's name followed by its segment index. The first character of a ship's name is parsed as
 * its length argument. A touch runs the Began, Moved and Ended handlers in order. Began picks the
 * touched ship and backs up the grid, Moved drags the ship after a 0.25 s hold, and Ended either
 * drops it on the new cell or, on a short tap, turns it to the next allowed rotation.
 */
using UnityEngine;

public class PosizionaNavi : MonoBehaviour {
     
    private GameController gm;
    /// <summary>
    /// Copy of matrixPos taken when a ship is picked up. A drop that does not fit restores the grid
    /// from it.
    /// </summary>
    private string[,] matrixBackup;
    /// <summary>
    /// Seconds the current touch has lasted. Above 0.25 the touch counts as a drag, otherwise as a
    /// tap.
    /// </summary>
    public float tocco;
    /// <summary>
    /// The picked ship is parented to this transform, so moving it drags the ship.
    /// </summary>
    public Transform padreMov;
    private Quaternion vecchiaRot;
    private string naveClik;
	
	void Start () {
        gm = GetComponent<GameController>();
        matrixBackup = new string[10, 10];
        tocco = 0.0f;
    }

    /// <summary>
    /// Snaps the selected ship's x and z to the clicked cell's collider and sets y to 1.0, but only
    /// when it is not already there.
    /// </summary>
    void SistemaPosizionamento()
    {
        if (gm.colliderMatrix[gm.clickCol][gm.clickRig].transform.position.x != gm.naveRipos.transform.position.x || gm.colliderMatrix[gm.clickCol][gm.clickRig].transform.position.z != gm.naveRipos.transform.position.z)
        {
            gm.naveRipos.transform.position = new Vector3(gm.colliderMatrix[gm.clickCol][gm.clickRig].transform.position.x, 1.0f, gm.colliderMatrix[gm.clickCol][gm.clickRig].transform.position.z);
        }
    }

    /// <summary>
    /// Collects the rotations that fit at idPosMatrix into a compact list, then fills
    /// gm.rotPossibili by cycling through that list. Valid {90, 270} becomes {90, 270, 90, 270}, so
    /// any rotation index picks an allowed angle. When nothing fits, gm.stretto is set.
    /// </summary>
    void ControlloRotazioni(int lung) //controlla se posizionabile, dove posizionabilie e setta le rotazioni ok
    {
        int iteratore = 0, rotazioneVera = 0;
        int[] rotazioniPossibili = new int[4] { -1, -1, -1, -1 };
        int sum;
        bool val = false;

        if (lung < 4)
        {
            for (int i = 0; i < 4; i++) //2 iteratori per sopra e sotto | 2 per sinistra e destra     --x--x-- misure nave       x posizione cliccata
            {
                if (i < 2)
                {
                    // sum is the far end's coordinate in direction i: i = 0 adds along the second
                    // index, i = 1 along the first, and i = 2 and 3 subtract.
                    sum = gm.idPosMatrix[(i + 1) % 2] + lung;
                }
                else
                {
                    sum = gm.idPosMatrix[(i + 1) % 2] - lung;
                }

                switch (i)
                {
                    case 0:
                        val = SpazioLibero(lung,0, 1);
                        break;
                    case 1:
                        val = SpazioLibero(lung, 1, 0);
                        break;
                    case 2:
                        val = SpazioLibero(lung, 0, -1);
                        break;
                    case 3:
                        val = SpazioLibero(lung, -1, 0);
                        break;
                }

                if (sum > -1 && sum < 10 && !val)//controllo range matrixpos
                {
                    rotazioniPossibili[iteratore] = i * 90;
                    iteratore++;
                }

                val = false;
                gm.stretto = false;
            }
        }
        else
        {
            // Length 4 uses a bent shape. Each branch checks that its own offsets stay inside the
            // grid before SpazioLibero reads them.
            if (gm.idPosMatrix[0] - 1>-1 && gm.idPosMatrix[1] + 2 < 10)
            {
                val = SpazioLibero(4, 2, -1);
                if (!val)
                {
                    rotazioniPossibili[iteratore] = 0;
                    iteratore++;
                }
                else
                {
                    gm.stretto = false;
                }
            }


            if (gm.idPosMatrix[0] + 2 < 10 && gm.idPosMatrix[1] + 1 < 10)
            {
                val = SpazioLibero(4, 1, 2);
                if (!val)
                {
                    rotazioniPossibili[iteratore] = 90;
                    iteratore++;
                }
                else
                {
                    gm.stretto = false;
                }
            }


            if (gm.idPosMatrix[0] + 1 < 10 && gm.idPosMatrix[1] - 2 > -1)
            {
                val = SpazioLibero(4, -2, 1);
                if (!val)
                {
                    rotazioniPossibili[iteratore] = 180;
                    iteratore++;
                }
                else
                {
                    gm.stretto = false;
                }
            }


            if (gm.idPosMatrix[0] - 2 > -1 && gm.idPosMatrix[1] - 1 > -1)
            {
                val = SpazioLibero(4, -1, -2);
                if (!val)
                {
                    rotazioniPossibili[iteratore] = 270;
                    iteratore++;
                }
                else
                {
                    gm.stretto = false;
                }
            }
            
        }

        if (iteratore == 0)//non posizionabile
        {
            gm.stretto = true;

        }
        else
        {
            // rotazioneVera returns to 0 when it reaches an empty (-1) slot, and that wrap repeats
            // the valid angles.
            for (int i = 0; i < 4; i++)
            {
                if (rotazioniPossibili[rotazioneVera] == -1)
                {
                    rotazioneVera = 0;
                }
                gm.rotPossibili[i] = rotazioniPossibili[rotazioneVera];
                rotazioneVera++;
            }

            gm.shipPos[gm.posizionate].transform.localEulerAngles = new Vector3(0,gm.rotPossibili[gm.rotazioni],0);
        }



    }

    /// <summary>
    /// Returns true when the path from idPosMatrix in direction (a, b) is blocked. Before checking,
    /// it erases the selected ship's own cells from matrixPos so the ship cannot block itself.
    /// Callers either rewrite those cells or restore them from the backup.
    /// </summary>
    bool SpazioLibero(int lung,int a, int b){
        bool val = false;

        if (gm.naveRipos != null)
        {
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 10; ++j)
                {
                    for (int k = 0; k <= lung; ++k)
                    {
                        if (gm.matrixPos[i, j] == gm.naveRipos.transform.name + k)
                        {
                            gm.matrixPos[i, j] = "0";
                        }
                    }
                }
            }
        }




        if (lung < 4)
        {
            // Checks lung + 1 cells, starting at the anchor, and stops at the first cell that
            // falls outside the grid.
            for (int i = 0; i <= lung; i++)
            {  
                if (gm.idPosMatrix[0] + (a * i) < 0 || gm.idPosMatrix[0] + (a * i) > 9)
                {
                    break;
                }
                else if (gm.idPosMatrix[1] + (b * i) < 0 || gm.idPosMatrix[1] + (b * i) > 9)
                {
                    break;
                }


				string res = gm.matrixPos[gm.idPosMatrix[0] + (a * i), gm.idPosMatrix [1] + (b * i)];
				// A cell other than "0" is occupied, and the character check below decides whether
				// it blocks.
				if (res != "0") 
				{
					if((res[0] + res[1]).ToString() != "1")
					{
						val = true;
					}
				}
            }
        }
        else
        {

            int[] coordinate = new int[2];
            coordinate[0] = gm.idPosMatrix[0];
            coordinate[1] = gm.idPosMatrix[1];

            int[] mat;
            int centro;

            // Turns the offset pair into four steps. Steps 0 and 3 move one axis, and steps 1 and
            // 2 move the other by half of the larger offset. For (2, -1) from (r, c), the checks
            // fall on (r-1, c), (r-1, c+1), (r-1, c+2) and (r, c+2). The anchor cell itself is not
            // checked.
            if (Mathf.Abs(a) < Mathf.Abs(b))
            {
                mat = new int[] { a, Mathf.RoundToInt(0.5f * b), Mathf.RoundToInt(0.5f * b), -a};
                centro = 0;
            }
            else
            {
                mat = new int[] { b, Mathf.RoundToInt(0.5f * a), Mathf.RoundToInt(0.5f * a), -b };
                centro = 1;
            }

            for (int i = 0; i < 4; i++)
            {
                if (i > 0 && i < 3)
                {
                    coordinate[centro] += mat[i];
                }
                else
                {
                    coordinate[1 - centro] += mat[i];
                }

                if (gm.matrixPos[coordinate[0], coordinate[1]] != "0")
                {
                    val = true;
                }

            }

        }

            return val;
    }

    /// <summary>
    /// Erases the cells labelled nome + 0 to nome + lung, then asks the controller to write the
    /// ship again for the current anchor and rotation.
    /// </summary>
    void RiposizionaMatrix(string nome,int lung){
        for (int i = 0; i < 10; ++i)
        {
            for (int j = 0; j < 10; ++j)
            {
                for (int k = 0; k <= lung; ++k)
                {
                    if (gm.matrixPos[i, j] == nome + k)
                    {
                        gm.matrixPos[i, j] = "0";
                    }
                }
            }
        }

        gm.PosizionaMatrix(lung);
    }

    /// <summary>
    /// Finds the ship's segment-0 cell and returns its collider position, or Vector3.zero if no
    /// cell has that label. Callers must restore the grid first so that the old cell is the one
    /// found.
    /// </summary>
    Vector3 VecchiaPos()
    {
        
        for (int i = 0; i < 10; ++i)
        {
            for (int j = 0; j < 10; ++j)
            {
                
                if (gm.matrixPos[i, j] == gm.naveRipos.name+0)
                {
                    return gm.colliderMatrix[i][j].transform.position;
                }
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// naveRipos is cleared so SpazioLibero does not erase a previously touched ship. A ship whose
    /// random cell is occupied, or that has no fitting rotation, is retried through i-- with no
    /// retry limit. Because rotPossibili repeats valid angles, the random rotation index always
    /// yields an allowed one. With nemico set, the final grid is copied into matrixEnemy.
    /// </summary>
    public void PosizionaACaso(bool nemico = false)
    {
        tocco = 0;
        gm.naveRipos = null;
        for (int i = 0; i < padreMov.childCount; ++i)
        {
            padreMov.GetChild(i).parent = null;
        }

        MasterAudio.FireCustomEvent("PosizionaNaviCaso");
       
        gm.posizionate = 0;
        for (int i = 0; i < 10; ++i)
            for (int j = 0; j < 10; ++j)
            {
                gm.matrixPos[i, j] = "0";
            }

        for (int i = 0; i < gm.shipPos.Length; ++i)
        {
            int rx = UnityEngine.Random.Range(0, 10);
            int ry = UnityEngine.Random.Range(0, 10);
            gm.rotazioni = UnityEngine.Random.Range(0, 4);

            gm.idPosMatrix[0] = rx;
            gm.idPosMatrix[1] = ry;


            if (gm.matrixPos[rx, ry] == "0")
            {

                gm.posizionate = i;
                gm.stretto = false;

                gm.shipPos[gm.posizionate].transform.position = gm.colliderMatrix[gm.idPosMatrix[0]][gm.idPosMatrix[1]].transform.position;
                gm.shipPos[gm.posizionate].transform.position = new Vector3(gm.shipPos[gm.posizionate].transform.position.x, 0.2f, gm.shipPos[gm.posizionate].transform.position.z);
                ControlloRotazioni(int.Parse(gm.shipPos[gm.posizionate].gameObject.name[0].ToString())); 
                gm.shipPos[gm.posizionate].transform.localEulerAngles = new Vector3(0,gm.rotPossibili[gm.rotazioni],0);


                if (!gm.stretto)
                {
                    gm.PosizionaMatrix(int.Parse(gm.shipPos[gm.posizionate].gameObject.name[0].ToString()));
                }
                else
                {
                    i--;
                }
            }
            else
            {
                i--;
            }
        }

        for (int i = 0; i < padreMov.childCount; ++i)
        {
            padreMov.GetChild(i).parent = null;
        }

        gm.posizionate = 0;
        if(nemico)
        for (int i = 0; i < 10; ++i)
            for (int j = 0; j < 10; ++j)
            {
                gm.matrixEnemy[i, j] = gm.matrixPos[i, j];
            }
    }


    /// <summary>
    /// Only acts when the ray hits a collider over an occupied cell. The first two characters of
    /// the cell label name the ship, which selects it, stores its index and rotation, and moves the
    /// anchor to its segment-0 cell.
    /// </summary>
    public void InputBeganPosizionaNavi(){
        tocco = 0f;
        gm.naveRipos = null;
        gm.SparaRaggio();
        if (gm.nomeColl != "" && gm.matrixPos[gm.clickCol, gm.clickRig] != "0")
        {
            naveClik = gm.matrixPos[gm.clickCol, gm.clickRig][0].ToString() + gm.matrixPos[gm.clickCol, gm.clickRig][1].ToString();
            for (int i = 0; i < gm.shipPos.Length; i++)
            {
                if (gm.shipPos[i].transform.name == naveClik)
                {
                    gm.naveRipos = gm.shipPos[i];
                    gm.posizionate = i;
                    vecchiaRot = gm.naveRipos.transform.rotation;
                }
            }

            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 10; ++j)
                {
                    if (gm.matrixPos[i, j] == gm.naveRipos.name + 0)
                    {
                        gm.idPosMatrix[0] = i;
                        gm.idPosMatrix[1] = j;
                    }
                }
            }
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 10; ++j)
                {
                    matrixBackup[i, j] = gm.matrixPos[i, j];
                }
            }



            // Detaching first lets padreMov move to the ship without carrying along a ship that is
            // still its child. The ship is then reattached.
            gm.naveRipos.transform.parent = null;
            padreMov.position = gm.naveRipos.transform.position;
            gm.naveRipos.transform.parent = padreMov;

        }


    }

    /// <summary>
    /// After a 0.25 s hold, padreMov follows the object under the ray, raised by 0.3 units.
    /// </summary>
    public void InputMovedPosizionaNavi(){
        tocco += Time.deltaTime;

        if (tocco > 0.25 && gm.naveRipos != null)
        {
            gm.SparaRaggio();
            gm.MuoviCroce(gm.clickCol, gm.clickRig, true);
            if (gm.hit.transform != null)
            {
                padreMov.position = new Vector3(gm.hit.transform.position.x, gm.hit.transform.position.y + 0.3f, gm.hit.transform.position.z);
            }
        }

    }

    /// <summary>
    /// A drag sets the anchor to the released cell and keeps the current rotation index. If no
    /// rotation fits there, the backup grid, the old position and the old rotation are restored. A
    /// tap finds the current angle in rotPossibili and moves to the next index, wrapping from 3 to
    /// 0: with {90, 270, 90, 270} and a ship at 270, index 1 becomes 2, and the ship turns to 90.
    /// </summary>
    public void InputEndedPosizionaNavi(){
        if (gm.naveRipos != null)
        {
            gm.stretto = false;
            if (tocco > 0.25)
            {
                gm.SparaRaggio();
                gm.MuoviCroce(gm.clickCol, gm.clickRig);
                gm.idPosMatrix[0] = gm.clickCol;
                gm.idPosMatrix[1] = gm.clickRig;
                gm.suonoCroce = true;
                ControlloRotazioni(int.Parse(gm.naveRipos.gameObject.name[0].ToString()));
                SistemaPosizionamento();
                MasterAudio.FireCustomEvent("PosizionaNave");
                if (!gm.stretto)
                {
                    RiposizionaMatrix(gm.naveRipos.transform.name[0].ToString() + gm.naveRipos.transform.name[1].ToString(), int.Parse(gm.naveRipos.transform.name[0].ToString()));
                    gm.naveRipos.transform.localEulerAngles = new Vector3(0,gm.rotPossibili[gm.rotazioni],0);
                }
                if (gm.stretto)
                {
                    for (int i = 0; i < 10; ++i)
                        for (int j = 0; j < 10; ++j)
                        {
                            gm.matrixPos[i, j] = matrixBackup[i, j];
                        }
                    gm.naveRipos.transform.position=VecchiaPos();
                    gm.naveRipos.transform.rotation = vecchiaRot;
                }
            }
            else
            {
                ControlloRotazioni(int.Parse(gm.naveRipos.gameObject.name[0].ToString()));
                for (int i = 0; i < gm.rotPossibili.Length; i++)
                {
                    if (Mathf.RoundToInt(gm.naveRipos.transform.localEulerAngles.y) == gm.rotPossibili[i])
                    {
                        gm.rotazioni = i;
                        break;
                    }
                }

                gm.rotazioni++;
                if (gm.rotazioni > 3)
                {
                    gm.rotazioni = 0;
                }
                
                RiposizionaMatrix(gm.naveRipos.transform.name[0].ToString() + gm.naveRipos.transform.name[1].ToString(), int.Parse(gm.naveRipos.transform.name[0].ToString()));
                gm.naveRipos.transform.localEulerAngles = new Vector3(0,gm.rotPossibili[gm.rotazioni],0);
                
            }
            // The ship is detached from padreMov whatever the outcome, so the next drag starts
            // from a clean parent.
            gm.naveRipos.transform.parent = null;
        }
        tocco = 0f;

    }
}
