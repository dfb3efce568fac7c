/*
 * Holds two int values, riga and colonna, and a colpito flag, all public and mutable.
 */
using UnityEngine;

public class Cella{
    public int riga, colonna;
    public bool colpito;

    public Cella(int riga, int colonna, bool colpito)
    {
        this.riga = riga;
        this.colonna = colonna;
        this.colpito = colpito;
    }
}
