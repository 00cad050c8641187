/*
 * Shared types: Comandos names command kinds, and Permisos pairs a User string with a DataTable of
 * permissions.
 */
using System.Data.SqlClient;
using System.Data;


namespace MelsaZa
{
    public enum Comandos { Select, Insert, Update, Delete, SelectDt, DeleteDt, SelectCombo, SelectComboCol}

    public struct Permisos
    {
        public string User;
        public DataTable dtPermisos;
    }
}
