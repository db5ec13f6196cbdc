/*
 * Holds a postal name and address as plain public strings. ToString prints them for logs, and
 * GetExternalInterfaceRepresentation copies them field by field into the engine interface's
 * Address type.
 */
using System;
using System.Text;
using Cyvavio.DriveEngine.ExternalInterface;


public class AddressData {

  public string FirstName;
  public string LastName;
  public string Address1;
  public string Address2;
  public string City;
  public string State;
  public string Zip;

  public AddressData() {
  }

  /// <summary>
  /// Each field is added with its label and a leading space, so a null field shows as nothing after
  /// its label.
  /// </summary>
  public override string ToString() {
    StringBuilder stringBuilder = new StringBuilder();
    stringBuilder.Append("AddressData To String: ");
    stringBuilder.Append(" FirstName: " + this.FirstName );
    stringBuilder.Append(" LastName: " + this.LastName );
    stringBuilder.Append(" Address1: " + this.Address1 );
    stringBuilder.Append(" Address2: " + this.Address2 );
    stringBuilder.Append(" City: " + this.City );
    stringBuilder.Append(" State: " + this.State );
    stringBuilder.Append(" Zip: " + this.Zip );
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Builds a new Address on every call, so reassigning a field here later does not change an
  /// Address already returned.
  /// </summary>
  public Address GetExternalInterfaceRepresentation() {
    Address address = new Address();
    address.firstName = this.FirstName;
    address.lastName = this.LastName;
    address.address1 = this.Address1;
    address.address2 = this.Address2;
    address.city = this.City;
    address.state = this.State;
    address.zip = this.Zip;
    return address;
  }
}
